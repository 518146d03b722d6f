/*
 * Maps board tile types and block colours to sprite assets set in the inspector. Space lookups go
 * through a switch over four tile types. Block lookups pick one of three lazily built colour lists
 * by block type and index it by colour, with one shared sprite for the five-in-a-row type. The
 * lists are non-serialized and rebuilt whenever they are null or empty, so they hold the assigned
 * fields as they were when first read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Match3
{
	public class GridStyle : MonoBehaviour
	{
		#region Variables
		//Grid spaces
		public SpriteData emptySpace;
		public SpriteData normalSpace;
		public SpriteData matchedSpace;
		public SpriteData blockedSpace;

		//Match blocks
        public SpriteData match0;
        public SpriteData match1;
        public SpriteData match2;
        public SpriteData match3;
        public SpriteData match4;

		//Match blocks, Special 1 (Long)
        public SpriteData match0_special;
        public SpriteData match1_special;
        public SpriteData match2_special;
        public SpriteData match3_special;
		public SpriteData match4_special;
		
		//Match blocks, Special 2 (Overlap)
        public SpriteData match0_special2;
        public SpriteData match1_special2;
        public SpriteData match2_special2;
        public SpriteData match3_special2;
		public SpriteData match4_special2;

		public SpriteData special_5InARow;

		//Lists
        [System.NonSerialized]
        private List<SpriteData> matchSprites = null;
        [System.NonSerialized]
        private List<SpriteData> matchSpritesSpecial1 = null;
        [System.NonSerialized]
        private List<SpriteData> matchSpritesSpecial2 = null;
		#endregion

		#region Sprite Getters
		/// <summary>
		/// Returns the shared SpriteData asset itself, so the depth written below lands on that
		/// asset and is seen by every holder of it.
		/// </summary>
		public SpriteData GetSpaceSpriteData(TileTypes types)
		{
			SpriteData spaceSpriteData = null;

			switch (types)
			{
			case TileTypes.Normal:
				spaceSpriteData = normalSpace;
				break;

			case TileTypes.Empty:
				spaceSpriteData = emptySpace;
				break;

			case TileTypes.Matched:
				spaceSpriteData = matchedSpace;
				break;

			case TileTypes.Blocked:
				spaceSpriteData = blockedSpace;
				break;

			default:
				// Unknown types log an error and fall back to the normal space, so callers still
				// get a sprite.
				Debug.LogError("Unhandled space tile type");
				spaceSpriteData = normalSpace;
				break;
			}

			// Depth -1 puts space sprites behind blocks; if the field for the chosen type is
			// unassigned, this line throws.
			spaceSpriteData.depth = -1;

			return spaceSpriteData;
		}

		/// <summary>
		/// Fixed at five, matching the five colour slots per block type; colours 0 to 4 are all
		/// valid only when all five fields of a type are set.
		/// </summary>
		public int GetNumColours()
		{
			return 5;
		}

		/// <summary>
		/// Colour is used directly as a list index, so a colour past the filled list throws
		/// ArgumentOutOfRangeException. Example: with match1 unassigned, colour 1 returns match2's
		/// sprite and colour 4 throws. Max ignores colour entirely.
		/// </summary>
		public SpriteData GetBlockSpriteData(int color, BlockType blockType)
		{
			if (blockType == BlockType.Regular)
			{
				return MatchTileSprites[color];
			}
			else if (blockType == BlockType.Long)
			{
				return MatchTileSpritesSpecial1[color];
			}
			else if (blockType == BlockType.Overlap)
			{
				return MatchTileSpritesSpecial2[color];
			}
			else if (blockType == BlockType.Max)
			{
				return special_5InARow;
			}
			else
			{
				// Unrecognised block types yield null, so callers must handle a missing sprite.
				Debug.LogWarning("Unhandled block type");
				return null;
			}
		}
		#endregion

		#region Getters
		List<SpriteData> MatchTileSprites
		{
			get
			{
				// The Count check means a list built while every field was unassigned is rebuilt
				// on the next read.
				if (matchSprites == null || matchSprites.Count == 0)
				{
					matchSprites = new List<SpriteData>();

					if (match0 != null)
						matchSprites.Add(match0);
					if (match1 != null)
						matchSprites.Add(match1);
					if (match2 != null)
						matchSprites.Add(match2);
					if (match3 != null)
						matchSprites.Add(match3);
					if (match4 != null)
						matchSprites.Add(match4);
				}

				return matchSprites;
			}
		}

		public List<SpriteData> MatchTileSpritesSpecial1
		{
			get
			{
                if (matchSpritesSpecial1 == null || matchSpritesSpecial1.Count == 0)
                {
                    matchSpritesSpecial1 = new List<SpriteData>();

                    if (match0_special != null)
                        matchSpritesSpecial1.Add(match0_special);
                    if (match1_special != null)
                        matchSpritesSpecial1.Add(match1_special);
                    if (match2_special != null)
                        matchSpritesSpecial1.Add(match2_special);
                    if (match3_special != null)
                        matchSpritesSpecial1.Add(match3_special);
                    if (match4_special != null)
                        matchSpritesSpecial1.Add(match4_special);
                }

                return matchSpritesSpecial1;
			}
		}

        public List<SpriteData> MatchTileSpritesSpecial2
		{
			get
			{
                if (matchSpritesSpecial2 == null || matchSpritesSpecial2.Count == 0)
                {
                    matchSpritesSpecial2 = new List<SpriteData>();

                    if (match0_special2 != null)
                        matchSpritesSpecial2.Add(match0_special2);
                    if (match1_special2 != null)
                        matchSpritesSpecial2.Add(match1_special2);
                    if (match2_special2 != null)
                        matchSpritesSpecial2.Add(match2_special2);
                    if (match3_special2 != null)
                        matchSpritesSpecial2.Add(match3_special2);
                    if (match4_special2 != null)
                        matchSpritesSpecial2.Add(match4_special2);
                }

                return matchSpritesSpecial2;
			}
		}
		#endregion
	}
}
