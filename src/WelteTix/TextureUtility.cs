using UnityEngine;

namespace WelteTix
{
	public static class TextureUtility
	{
		/// <summary>
		/// Reads an image file (PNG or JPG bytes) kept as a TextAsset under Resources; null when the
		/// asset is missing. The texture is named after the asset's file name.
		/// </summary>
		public static Texture2D LoadTextureFromTextAsset(string path)
		{
			TextAsset asset = Resources.Load(path) as TextAsset;
			if (asset == null)
			{
				return null;
			}

			Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false, false);
			tex.LoadImage(asset.bytes);
			tex.name = path.Substring(path.LastIndexOf('/') + 1);
			return tex;
		}
	}
}
