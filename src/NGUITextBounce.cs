using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Takes a standard label and bounces the characters in a wave. Works with localization setups
///
/// Updated 11-08-2014
/// Updated 25-08-2014
///
/// NOTE: This will not work with Graphic Labels!
/// </summary>
[RequireComponent(typeof(UILabel))]
public class NGUITextBounce : MonoBehaviour
{
	/// <summary>
	/// One entry per character of the source text, pairing the child label that draws it with its
	/// resting position.
	/// </summary>
	public class LetterData
	{
		public UILabel label;
		public Vector3 initPos;
	}

	#region Public Member Variables

	public float BounceHeight = 20;
	public float BounceRate = 3;
	public float BounceSync = -0.5f;

	#endregion

	#region Private Member Variables

	private UILabel SourceLabel;
	private LetterData[] letters;
	// Turns out storing off screen works better than actually deleting
	private UILabel offScreenLabel;
	// letters aren't getting replaced anymore, to be honest, 
	// they'll just be disabled/enabled thanks to NGUITools.SetActive. Nice eh?
	private List<LetterData> lettersCache = new List<LetterData>();
	/// <summary>
	/// Hash of the text the letters were last built from; -1 forces nothing by itself, as Start
	/// rebuilds anyway.
	/// </summary>
	private int lastHash = -1;

	#endregion

	#region Public Methods

	#endregion

	#region Unity Methods

	/// <summary>
	/// Where all the magic is
	/// </summary>
	void Start()
	{
		SourceLabel = GetComponent<UILabel>();
		// The source label stays hidden and only supplies text and style; the per-letter children
		// do the drawing.
		SourceLabel.enabled = false;
		ReplaceLabel();
	}

	/// <summary>
	/// Replaces the label.
	/// </summary>
	void ReplaceLabel()
	{
		// Need to update the NGUIText class, otherwise GetGlyphWidth doesn't work correctly
		SourceLabel.ProcessText();
		// These must be copied into NGUIText before Prepare/Update, since GetGlyphWidth reads this
		// shared static state.
		NGUIText.dynamicFont = SourceLabel.bitmapFont.dynamicFont;
		NGUIText.fontStyle = SourceLabel.bitmapFont.dynamicFontStyle;
		NGUIText.fontSize = SourceLabel.fontSize;
		NGUIText.spacingX = SourceLabel.spacingX;
		NGUIText.Prepare(SourceLabel.text);
		NGUIText.Update(true);

		int nextChar = 0;
		int prevChar = 0;
		Vector3 initPos = Vector3.zero;

		// Have to implement alignment yourselves. Which means I hard-code it, because oy.
		switch (SourceLabel.alignment)
		{
			case NGUIText.Alignment.Center:
			{
				// Only setting initPos in the Left alignment case. This is because the bounce
				// occurs left > right, and the initial position is the bottom left of the
				// character. So if we center the text, the x would move to some negative value,
				// making the text disappear
				break;
			}

			case NGUIText.Alignment.Left:
			{
				initPos.x = -SourceLabel.width * 0.5f;
				break;
			}

			case NGUIText.Alignment.Right:
			{
				// Will not work, as the bounce occurs left to right with initial coord being bottom left.
				// Negative bounce would make the label run offscreen. Left will work really well though.
				break;
			}

		}

		// Old letters are only deactivated, so GetLetter below hands them back before creating any
		// new ones.
		ClearLetters();
		letters = new LetterData[SourceLabel.text.Length];

		// Create the letters and get their initial drawing positions
		for (int i = 0; i < SourceLabel.text.Length; i++)
		{
			LetterData letter = GetLetter();
			letters[i] = letter;
			nextChar = SourceLabel.text[i];
			// Width depends on the previous character as well, so kerning pairs shift every later
			// letter.
			float width = NGUIText.GetGlyphWidth(nextChar, prevChar);
			// Changed to print data into the letter right here, rather than in the next loop.
			letter.initPos = initPos;
			// Positions accumulate left to right; for "AB" with widths 10 and 12 the letters sit
			// at x0 and x0+10.
			initPos.x += width;
			prevChar = nextChar;
		}

		// Populate the letters with their new information
		for (int i = 0; i < SourceLabel.text.Length; i++)
		{
			LetterData letter = letters[i];
			UILabel lbl = letter.label;

			lbl.name = "Letter_" + i;
			// Left pivot makes each letter's localPosition its left edge, matching the accumulated
			// x above.
			lbl.pivot = UIWidget.Pivot.Left;
			lbl.keepCrispWhenShrunk = UILabel.Crispness.OnDesktop;
			lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
			lbl.depth = SourceLabel.depth;
			lbl.bitmapFont = SourceLabel.bitmapFont;
			lbl.fontSize = SourceLabel.fontSize;
			lbl.fontStyle = SourceLabel.fontStyle;
			lbl.effectColor = SourceLabel.effectColor;
			// Remember that effect distance changes scale along with zoom
			lbl.effectDistance = SourceLabel.effectDistance;
			lbl.effectStyle = SourceLabel.effectStyle;
			lbl.color = SourceLabel.color;
			lbl.gradientBottom = SourceLabel.gradientBottom;
			lbl.gradientTop = SourceLabel.gradientTop;
			lbl.applyGradient = SourceLabel.applyGradient;
			lbl.text = SourceLabel.text[i].ToString();

			lbl.transform.localPosition = letter.initPos;
		}

		lastHash = SourceLabel.text.GetHashCode();
		SourceLabel.enabled = false;
	}

	/// <summary>
	/// Clears the letters.
	/// </summary>
	void ClearLetters()
	{
		// Turned this into a foreach loop for good old fashion speed
		// No point in a for loop for a fixed size
		foreach (LetterData letter in lettersCache)
		{
			NGUITools.SetActive(letter.label.gameObject, false);
		}
	}

	/// <summary>
	/// Gets the letter. Avoids active letters and hands inactive letters straight back
	/// Inactive letters are handed to the user after having their position zero'd out
	/// </summary>
	/// <returns>The letter.</returns>
	LetterData GetLetter()
	{
		foreach (LetterData letter in lettersCache)
		{
			if (NGUITools.GetActive(letter.label.gameObject) == false)
			{
				NGUITools.SetActive(letter.label.gameObject, true);
				letter.initPos = Vector3.zero;
				return letter;
			}
		}

		// Couldn't find a letter, make a new one
		LetterData newLetter = new LetterData();
		GameObject go = NGUITools.AddChild(gameObject);
		newLetter.label = go.AddComponent<UILabel>();
		newLetter.initPos = Vector3.zero;
		lettersCache.Add(newLetter);
		return newLetter;
	}

	/// <summary>
	/// Where the letters are moved
	/// </summary>
	void Update()
	{
		// Comparing hashes rather than strings means a different text with an equal hash would not
		// rebuild.
		if (lastHash != SourceLabel.text.GetHashCode())
		{
			ReplaceLabel();
		}

		int char_num = 0;

		for (int i = 0; i < letters.Length; i++)
		{
			Vector3 newPos = letters[i].initPos;
			// Each letter lags its left neighbour by BounceSync radians, which makes the wave
			// travel along the text.
			float wave = Time.time * BounceRate + char_num * BounceSync;
			newPos.y += Mathf.Sin(wave) * BounceHeight;
			// Taking the absolute value turns the sine into bounces that never go below the
			// resting line, assuming initPos.y is zero.
			newPos.y = Mathf.Abs(newPos.y);
			letters[i].label.transform.localPosition = newPos;
			char_num++;
		}
	}
	#endregion

}
