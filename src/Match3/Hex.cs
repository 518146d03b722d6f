/*
 * Builds the layout of a hexagonal board from inspector-set coordinates and hands it to the Board.
 * Setup first marks blocked cells, then lays out columns of SpaceInfo objects with alternating
 * vertical offsets. It then flags empty and matched cells, links each cell to up to six
 * neighbours, computes six spawn offsets and converts the override list. Finally it passes
 * everything to Board.SetLevel. All coordinate arrays use (column, row) indexing into a jagged
 * grid in which even columns are one cell shorter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
	/// <summary>
	/// Column and row of one cell: x indexes the column, y the row within it.
	/// </summary>
	[System.Serializable]
	public class HexCoord
	{
		public int x;
		public int y;
	}

    /// <summary>
    /// Forces the given block type and colour onto the cell at (x, y).
    /// </summary>
    [System.Serializable]
	public class HexOverride
	{
		public BlockType blockType;
		public int color;
		public int x;
		public int y;
	}

	public class Hex : MonoBehaviour
	{
		#region Nested Types
		/// <summary>
		/// Values double as indexes into each SpaceInfo's neighbours array and into the spawn
		/// position array, so the order must stay aligned with both.
		/// </summary>
		private enum HexDirection
		{
			Down = 0,
			Up = 1,
			LowerLeft = 2,
			UpperRight = 3,
			LowerRight = 4,
			UpperLeft = 5
		}
		#endregion

		#region Variables
		public SpriteData[] spaceSprites = null;
		public int width = 9;
		public int height = 7;
		public Vector2 spawnDistance = 4f * Vector2.right + 1.5f * Vector2.up;
		public HexCoord[] empties;
		public HexCoord[] matcheds;
		public HexCoord[] blocked;
		public HexOverride[] overrides;
		#endregion

		#region Unity Hooks
		private void Start()
		{
		}
		#endregion

		#region Methods
		private void Setup(LevelData data)
		{
			// Sized to the full width by height, even though even columns use one fewer row.
			bool[,] blockedList = new bool[width, height];

			//Set blocked list, so the spaces can be built accordingly.
			foreach (HexCoord coord in blocked)
			{
				// Blocked coordinates must fall inside width by height, or this throws.
				blockedList[coord.x, coord.y] = true;
			}

			List<Vector2> destroyPositions = new List<Vector2>();
			List<SpaceInfo> spaceInfos = new List<SpaceInfo>();
			// Jagged grid in which blocked cells stay null, so later lookups on them yield null.
			SpaceInfo[][] infoGrid = new SpaceInfo[width][];

			//Thanks pythagoras.
			Vector2 hexOffset = Mathf.Sqrt(3.0f) / 2.0f * Vector2.right;

			//Every EVEN column needs to be {offset} downward, and has 1 less height.
			for (int i = 0; i < width; i++)
			{
				Vector2 offset = Vector2.zero;
				int colHeight = height;

				if (i % 2 == 0)
				{
					offset = -0.5f * Vector2.up;
					colHeight -= 1;
				}

				SpaceInfo[] colInfo = new SpaceInfo[colHeight];
				infoGrid[i] = colInfo;

				for (int j = 0; j < colHeight; ++j)
				{
					// Rows step one unit down and columns sqrt(3)/2 across, so with the half-unit
					// shift every adjacent centre lies exactly one unit away: sqrt(0.75 + 0.25) =
					// 1.
					Vector2 pos = (i * hexOffset) + (-1 * j * Vector2.up) + offset;

					if (blockedList[i, j])
					{
						// Blocked cells get no SpaceInfo and no neighbour links; only their
						// positions are passed on.
						destroyPositions.Add(pos);
						//We'll want to keep track of these positions and later create blocked spaces.
					}
					else
					{
						SpaceInfo info = new SpaceInfo();
						info.position = pos;
						colInfo[j] = info;
						spaceInfos.Add(info);
					}
				}
			}

			//Set the flags on the spaceInfos
			foreach (HexCoord coord in empties)
			{
				// Empty and matched coordinates must name unblocked cells, since blocked ones are
				// null here and would throw.
				infoGrid[coord.x][coord.y].empty = true;
			}
			foreach (HexCoord coord in matcheds)
			{
				infoGrid[coord.x][coord.y].matched = true;
			}

			//Set the neighbors on SpaceInfos
            for (int i = 0; i < width; ++i)
            {
                SpaceInfo[] column = infoGrid[i];
                int columnLength = column.Length;

                for (int j = 0; j < columnLength; ++j)
                {
                    SpaceInfo space = column[j];
                    if (space == null)
                    {
                        continue;
                    }

                    // Slots for directions with no cell, whether out of bounds or blocked, remain
                    // null.
                    space.neighbors = new SpaceInfo[6];

					for (int k = 0; k < 6; ++k)
                    {
						int colIndex = i;
						int rowIndex = j;

                        if (k == (int)HexDirection.Down)
                        {
							rowIndex += 1;
                        }
                        else if (k == (int)HexDirection.Up)
                        {
							rowIndex -= 1;
						}
						else
                        {
							if (k == (int)HexDirection.UpperRight || k == (int)HexDirection.LowerRight)
                            {
                                colIndex += 1;
                            }
                            else
                            {
								colIndex -= 1;
                            }

							if (k == (int)HexDirection.LowerLeft || k == (int)HexDirection.LowerRight)
                            {
								rowIndex += 1;
							}

							// Diagonal rows shift by the column's parity. Example: from odd column
							// 1 row 2 (y = -2), UpperRight gives column 2 row 1, at y = -1 - 0.5 =
							// -1.5, half a unit up. From even column 0 row 2 (y = -2.5),
							// UpperRight stays at row 2 of column 1, at y = -2.
							rowIndex -= i % 2;
						}

                        //Index out of bounds
						if (colIndex < 0 || rowIndex < 0 || colIndex >= width || rowIndex >= infoGrid[colIndex].Length)
						{
							continue;
						}

						space.neighbors[k] = infoGrid[colIndex][rowIndex];
                    }
                }
            }


			//Set the spawn positions
			Vector2 upperRight = hexOffset + (0.5f * Vector2.up);
			// Both are unit vectors pointing toward the diagonal neighbours.
			Vector2 lowerRight = hexOffset - (0.5f * Vector2.up);

			Vector2[] spawnPositions = new Vector2[6];
			// Indexes follow HexDirection. Vertical spawns use spawnDistance.y and diagonal ones
			// spawnDistance.x, so the default (4, 1.5) puts LowerLeft at about (-3.46, -2).
			spawnPositions[0] = -spawnDistance.y * Vector2.up; //Down
			spawnPositions[1] = spawnDistance.y * Vector2.up; //Up
			spawnPositions[2] = -spawnDistance.x * upperRight; //LowerLeft
			spawnPositions[3] = spawnDistance.x * upperRight; //UpperRight
			spawnPositions[4] = spawnDistance.x * lowerRight; //LowerRight
			spawnPositions[5] = -spawnDistance.x * lowerRight; //UpperLeft

			//Get overrides
			List<SpaceOverride> overrideList = new List<SpaceOverride>();
			foreach (HexOverride hexOverride in overrides)
			{
				SpaceOverride space = new SpaceOverride();
				space.blockType = hexOverride.blockType;
				space.color = hexOverride.color;
				// An override on a blocked coordinate gets a null spaceInfo.
				space.spaceInfo = infoGrid[hexOverride.x][hexOverride.y];
				overrideList.Add(space);
			}

			// Requires a Board in the scene, or the next line throws.
			Board board = FindObjectOfType<Board>();
			board.SetLevel(data, spaceInfos, spawnPositions, destroyPositions, overrideList);
		}
		#endregion
	}
}
