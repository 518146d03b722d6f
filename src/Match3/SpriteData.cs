/*
 * Serializable sprite reference: the atlas, the sprite name within it and a draw depth.
 */
using UnityEngine;
using System;

namespace Match3
{
  [Serializable]
  public class SpriteData
  {
    public UIAtlas atlas;
    public string spriteName;
    public int depth;
  }
}
