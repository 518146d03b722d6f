// The Match-3 screen prefab's contents: the board prefab (grid, spaces, blocks, effects), each tier's level data, the dialogs,
// the score bar and the moves/score labels.
using System;
using System.Text;
using Match3;
using UnityEngine;
using M3Space = Match3.Space;

public static partial class Scenes
{
	/// <summary>
	/// Sets the screen's serialized fields as its prefab would: the board and six tier prefabs, the
	/// bound labels, the status bar and score bar, then the dialogs with their buttons.
	/// </summary>
	static void BuildMatch3Screen(Match3Screen screen)
	{
		Transform root = screen.transform;
		screen.match3BoardPrefab = Match3BoardPrefab();
		// Tiers 1 to 6, each a prefab with one level; TiersLevelDataPrefab must already hold a
		// list.
		for (int tier = 1; tier <= 6; tier++)
			screen.TiersLevelDataPrefab.Add(Match3TierPrefab(tier));
		screen.gridPos = Make("GridPos", root);
		screen.movesLeftBinding = BoundLabel("MovesLeft", root);
		screen.scoreBinding = BoundLabel("Score", root);
		var statusBar = Prefab("StatusBar", typeof(UIWidget), typeof(StatusBar)).GetComponent<StatusBar>();
		// The widget is read back from the component Prefab just added; Fill then gives
		// placeholders to whatever the status bar still leaves empty.
		statusBar.widget = statusBar.GetComponent<UIWidget>();
		screen.statusBarPrefab = statusBar.gameObject;
		Inspector.Fill(statusBar.gameObject);

		screen.scoreBar = Child<ScoreBar>("ScoreBar", root);
		screen.scoreBar.slider = Child<UISlider>("Slider", screen.scoreBar.transform);
		screen.scoreBar.slider.foregroundWidget = Child<UISprite>("Foreground", screen.scoreBar.slider.transform);
		screen.scoreBar.slider.foregroundWidget.width = 400;
		screen.scoreBar.starPrefab = Prefab("Star", typeof(ScoreBarStar));
		// The star prefab carries an "Enabled" and a "Disabled" sprite child.
		Make("Enabled", screen.scoreBar.starPrefab.transform, typeof(UISprite));
		Make("Disabled", screen.scoreBar.starPrefab.transform, typeof(UISprite));

		var dialogs = Child<Match3ScreenDialogs>("Dialogs", root, typeof(UIWidget), typeof(TweenAlpha));
		screen.dialogs = dialogs;
		// The dialogs fade alpha from 0 to 1, and OnTweenFinish on Match3ScreenDialogs runs when
		// that tween ends.
		dialogs.tweenAlpha = dialogs.GetComponent<TweenAlpha>();
		dialogs.tweenAlpha.from = 0f;
		dialogs.tweenAlpha.to = 1f;
		dialogs.tweenAlpha.onFinished.Add(new EventDelegate(dialogs, "OnTweenFinish"));
		// The start and continue dialogs carry their own component, which their buttons call; the
		// two end dialogs have none and call the screen itself.
		var start = Dialog("StartGameDialog", dialogs, typeof(Match3GameStartDialog)).GetComponent<Match3GameStartDialog>();
		dialogs.startGameDialog = start.gameObject;
		Button("Play", start.transform, start, "OnPlay");
		var more = Dialog("ContinuePlayDialog", dialogs, typeof(Match3ContinueGameDialog)).GetComponent<Match3ContinueGameDialog>();
		dialogs.continuePlayDialog = more.gameObject;
		Button("Continue", more.transform, more, "OnContinueGame");
		Button("Close", more.transform, more, "OnClose");
		dialogs.endGameLostDialog = Dialog("EndGameLostDialog", dialogs);
		Button("Finish", dialogs.endGameLostDialog.transform, screen, "OnCloseEndGameLostDialog");
		dialogs.endGameWonDialog = Dialog("EndGameWonDialog", dialogs);
		Button("Finish", dialogs.endGameWonDialog.transform, screen, "OnCloseEndGameWonDialog");
		// Each end dialog gets a HighScore label bound to the screen's currentHighScoreString.
		foreach (GameObject end in new[] { dialogs.endGameLostDialog, dialogs.endGameWonDialog })
			BoundLabel("HighScore", end.transform).source = new PropertyReference(screen, "currentHighScoreString");
	}

	static GameObject Dialog(string name, Match3ScreenDialogs dialogs, params Type[] components)
	{
		// Made under the dialogs object and deactivated, so none shows until the game activates
		// it.
		GameObject dialog = Make(name, dialogs.transform, components);
		dialog.SetActive(false);
		return dialog;
	}

	/// A button with its caption: the button's name.
	static void Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		// The caption is a "Label" child whose text is the button's name, so Show lists, for
		// example, "Play" under the Play button's path.
		Child<UILabel>("Label", Clickable(Make(name, parent), target, method, true).transform).text = name;
	}

	static PropertyBinding BoundLabel(string name, Transform parent)
	{
		var label = Child<UILabel>(name, parent);
		// Binds the label's text; the source is left to the caller, as the HighScore labels set it
		// above.
		return Bind(label.gameObject, label, "text");
	}

	/// A tier's level set: one level, the plainest that plays (8x8 normal spaces; the first star's score, the target, in 15 moves).
	static GameObject Match3TierPrefab(int tier)
	{
		GameObject prefab = Prefab("Match3Tier" + tier, typeof(Levels), typeof(GridStyle));
		var style = prefab.GetComponent<GridStyle>();
		// Each SpriteData field of GridStyle takes its own field name as its sprite name; the
		// object in the field must already exist.
		foreach (var field in typeof(GridStyle).GetFields())
			if (field.FieldType == typeof(SpriteData)) ((SpriteData)field.GetValue(style)).spriteName = field.Name;
		// rows and cols are LevelData's own values; the loop adds one Normal tile for each space.
		var level = new LevelData { level = 1, winConditions = WinCondition.ReachScore, gridStyle = style, MaxMoves = 15 };
		for (int i = 0; i < level.rows * level.cols; i++) level.tileTypes.Add(TileTypes.Normal);
		prefab.GetComponent<Levels>().levelDatas.Add(level);
		return prefab;
	}

	/// The board: Board and Grid, with the prefabs it builds the grid from and the effects it pools.
	static GameObject Match3BoardPrefab()
	{
		GameObject prefab = Prefab("Match3Board", typeof(Board), typeof(Match3.Grid));
		var board = prefab.GetComponent<Board>();
		board.matchChains = new[] { new AudioClip { name = "MatchChain" } };
		// An empty array leaves no block type barred from becoming a special.
		board.dontCreateSpecials = new BlockType[0];
		Match3.Prefabs parts = board.prefabs;
		parts.background = Prefab("Background", typeof(UISprite));
		parts.hint = Prefab("Hint", typeof(UISprite));

		var space = Prefab("Space", typeof(UISprite), typeof(M3Space)).GetComponent<M3Space>();
		space.matchedSprite = Child<Scaler>("Matched", space.transform, typeof(UISprite));
		// The matched sprite starts at zero scale, so nothing of it shows at first.
		space.matchedSprite.transform.localScale = Vector3.zero;
		parts.space = space;

		var block = Prefab("Block", typeof(Block)).GetComponent<Block>();
		block.fallAcceleration = 8000f; // local units are pixels: a one-space drop (208) takes about a quarter second
		block.normalSprite = Make("Normal", block.transform, typeof(UISprite), typeof(Scaler)).GetComponent<UISprite>();
		block.normalScaler = block.normalSprite.GetComponent<Scaler>();
		block.specialSprite = Make("Special", block.transform, typeof(UISprite), typeof(Scaler)).GetComponent<UISprite>();
		block.specialScaler = block.specialSprite.GetComponent<Scaler>();
		block.effects = Child<BlockParticleEffects>("Effects", block.transform);
		block.overlapGemEffect = Child<OverlapGemEffect>("OverlapGem", block.transform);
		block.overlapGemEffect.pathVeritcal = Child<ParticlePath>("Vertical", block.overlapGemEffect.transform);
		block.overlapGemEffect.pathHorizontal = Child<ParticlePath>("Horizontal", block.overlapGemEffect.transform);
		// The overlap gem effect starts inactive.
		block.overlapGemEffect.gameObject.SetActive(false);
		parts.block = block;

		parts.normalParticleSystem = Prefab("BugSplat", typeof(UISprite), typeof(BugSplatBase)).GetComponent<BugSplatBase>();
		parts.longParticleSystem = Prefab("LongEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		parts.overlapParticleSystem = Prefab("OverlapEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		parts.overlapGemParticleSystem = Prefab("OverlapGemEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		parts.maxParticleSystem = Prefab("MaxEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// The space, block and bug-splat prefabs get placeholders for references still empty; the
		// other particle prefabs are not filled.
		foreach (GameObject go in new[] { space.gameObject, block.gameObject, parts.normalParticleSystem.gameObject })
			Inspector.Fill(go);
		return prefab;
	}

	/// The renderer's view of a Match-3 board: each space's block as its sprite's colour digit ('+' when its special border
	/// shows), '.' for none; spaces count from 0 in reading order, as "Space(Clone)#N".
	public static string ShowMatch3Board()
	{
		var text = new StringBuilder();
		foreach (Board board in UnityEngine.Object.FindObjectsOfType<Board>())
		{
			// NaN equals no y value, so the first space always opens a new printed row.
			float row = float.NaN;
			text.Append("  board:");
			for (int i = 0; i < board.transform.childCount; i++)
			{
				Transform child = board.transform.GetChild(i);
				var space = child.GetComponent<M3Space>();
				// Children without a Space, or inactive ones, are skipped and print nothing.
				if (space == null || !child.gameObject.activeSelf) continue;
				// A row breaks whenever a space's local y differs from the previous space's, so
				// spaces of one row must be consecutive children; a grid of 8 rows of 8 prints 8
				// lines of 8 cells.
				if (child.localPosition.y != row) text.Append("\n   ");
				row = child.localPosition.y;
				// Only the sprite name's last character is printed: a block whose normal sprite is
				// "block3" shows as "3"; a block with an empty sprite name gives "" and prints
				// '.', as an empty space does.
				string sprite = space.block != null ? space.block.normalSprite.spriteName : "";
				// Each cell is three characters: a space, the digit or '.', then '+' when the
				// special sprite's object is active, else a space.
				text.Append(" " + (sprite.Length > 0 ? sprite.Substring(sprite.Length - 1) : ".") + (space.block != null && space.block.specialSprite.gameObject.activeSelf ? "+" : " "));
			}
			// Ends the board's last row before the next board, if any.
			text.AppendLine();
		}
		return text.ToString();
	}
}
