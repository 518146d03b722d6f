// Stand-in for NGUI's atlas and font data (Tasharen NGUI 3.x: UIAtlas, UISpriteData, UIFont): plain data holders.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	/// <summary>
	/// Holds only a name and a rectangle in this stub. NGUI's UISpriteData also has border and
	/// padding.
	/// </summary>
	public int x = 0, y = 0, width = 0, height = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }
	public Material spriteMaterial { get { return mReplacement != null ? mReplacement.spriteMaterial : material; } set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; } }
	public List<UISpriteData> spriteList { get { return mReplacement != null ? mReplacement.spriteList : mSprites; } set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; } }
	public float pixelSize { get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; } set { if (mReplacement != null) mReplacement.pixelSize = value; else mPixelSize = Mathf.Clamp(value, 0.25f, 4f); } }
	public Texture texture { get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; } }
	public bool premultipliedAlpha
	{
		get { Material m = spriteMaterial; return m != null && m.shader != null && m.shader.name.Contains("Premultiplied"); }
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s != null && s.name == name) return s;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;
	[SerializeField] Font mDynamicFont;
	[SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

	public UIFont replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }
	public Font dynamicFont { get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; } set { if (mReplacement != null) mReplacement.dynamicFont = value; else mDynamicFont = value; } }
	public FontStyle dynamicFontStyle { get { return mReplacement != null ? mReplacement.dynamicFontStyle : mDynamicFontStyle; } set { if (mReplacement != null) mReplacement.dynamicFontStyle = value; else mDynamicFontStyle = value; } }
}
