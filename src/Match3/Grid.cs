/*
 * Builds the board layout for a level and hands it to the scene's Board. Each cell of a
 * width-by-height grid becomes either a blocked position or a SpaceInfo with a local position.
 * Cell states come from the level's tile types when present, otherwise from the inspector arrays.
 * Spaces are then linked to their orthogonal neighbours and passed to Board.SetLevel with blocked
 * positions, spawn offsets and overrides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
  [Serializable]
  public class GridCoord
  {
    public int x;
    public int y;
  }

  [Serializable]
  public class GridOverride
  {
    public BlockType blockType;
    public int color;
    public int x;
    public int y;
  }

  public class Grid : MonoBehaviour
  { public Vector2 blockSize = new Vector2( 208, 208 );
    /// <summary>
    /// The x part scales the right and left spawn offsets and the y part scales the down and up
    /// offsets, so the default gives right = (4, 0) and up = (0, 1).
    /// </summary>
    public Vector2 spawnDistance = 4*Vector2.right + 1*Vector2.up;

    public GridCoord[] empties;
    public GridCoord[] matcheds;
    public GridCoord[] blocked;
    public GridOverride[] overrides;

    private int width;
    private int height;

    public void Setup( LevelData levelData )
    {

      width = levelData.cols;
      height = levelData.rows;
      // Centres the grid horizontally. For example, width 5 and block width 208 put cells at
      // 0..832, and the offset of -416 places them at -416..416.
      transform.localPosition = new Vector3( -0.5f*(blockSize.x*(width-1)), 0.5f*(blockSize.y*(height-0.5f)), 0 );

      var normalMatrix = new bool[ width, height ];
      var blockeds = new List<Vector2>();
      var spaceInfos = new List<SpaceInfo>();
      var grid = new SpaceInfo[width, height];

      var spaceOverrides = new List<SpaceOverride>();

      // When tile types exist, the empties, matcheds, blocked and overrides arrays are not read,
      // and no space overrides are produced.
      if ( levelData.tileTypes != null )
      {
        for ( int y=0; y<height; y++ )
        {
          for ( int x=0; x<width; x++ )
          {
            Vector2 position = blockSize.x*x*Vector2.right - blockSize.y*y*Vector2.up;

            // Blocked cells get no SpaceInfo, so their grid entry stays null and neighbour links
            // to them stay null.
            if ( levelData.GetTileType( x, y ) == TileTypes.Blocked )
            {
              blockeds.Add( position );
              continue;
            }

            SpaceInfo spaceInfo = new SpaceInfo();
            spaceInfo.position = position;
            grid[x, y] = spaceInfo;
            spaceInfos.Add( spaceInfo );

            switch ( levelData.GetTileType( x, y ) )
            {
              case TileTypes.Normal:
                break;
              case TileTypes.Blocked:
                normalMatrix[x, y] = true;
                break;
              case TileTypes.Empty:
                grid[x, y].empty = true;
                break;
              case TileTypes.Matched:
                grid[x, y].matched = true;
                break;
            }
          }
        }
      }
      else
      {
        // Every coordinate in these arrays must lie inside width and height, or indexing throws.
        foreach ( GridCoord coord in this.blocked )
          normalMatrix[ coord.x, coord.y ] = true;

        for ( int x=0; x<width; x++ )
        {
          for ( int y=0; y<height; y++ )
          {
            Vector2 position = blockSize.x*x*Vector2.right - blockSize.y*y*Vector2.up;

            if ( normalMatrix[x, y] )
            {
              blockeds.Add( position );
              continue;
            }

            SpaceInfo spaceInfo = new SpaceInfo();
            spaceInfo.position = position;
            grid[x, y] = spaceInfo;
            spaceInfos.Add( spaceInfo );
          }
        }

        // Empties, matcheds and overrides must name non-blocked cells, because blocked cells have
        // a null grid entry.
        foreach ( GridCoord coord in empties )
          grid[ coord.x, coord.y ].empty = true;

        foreach ( GridCoord coord in matcheds )
          grid[ coord.x, coord.y ].matched = true;

        foreach ( GridOverride ovr in overrides )
        {
          SpaceOverride spaceOverride = new SpaceOverride();
          spaceOverride.blockType = ovr.blockType;
          spaceOverride.color = ovr.color;
          spaceOverride.spaceInfo = grid[ovr.x, ovr.y];
          spaceOverrides.Add( spaceOverride );
        }
      }

      // This runs after every space exists, because each space looks up the others in the grid.
      SetupNeighbors( grid );
      // down, up, right, left
      var spawnVectors = new Vector2[4];
      spawnVectors[0] = -spawnDistance.y*Vector2.up;

      spawnVectors[1] =  spawnDistance.y*Vector2.up;
      spawnVectors[2] =  spawnDistance.x*Vector2.right;
      spawnVectors[3] = -spawnDistance.x*Vector2.right;
      
      // A Board must exist in the scene. Otherwise FindObjectOfType returns null and this call
      // throws.
      GameObject.FindObjectOfType<Board>().SetLevel( levelData, spaceInfos, spawnVectors, blockeds, spaceOverrides );
    }

    void SetupNeighbors( SpaceInfo[,] grid )
    {
      // this function assumes 4 neighbors

      for ( int x=0; x<width; x++ )
      {
        for ( int y=0; y<height; y++ )
        {
          SpaceInfo spaceInfo = grid[x, y];
          if ( spaceInfo == null )
            continue;

          // The index order follows GridDirection. Index 0 is Down because it increments y, and y
          // grows downward on screen.
          spaceInfo.neighbors = new SpaceInfo[4];
          for ( int i=0; i<4; i++ )
          {
            int neighX = x;
            int neighY = y;

            if ( i==0 )
              neighY++;
            else if ( i==1 )
              neighY--;
            else if ( i==2 )
              neighX++;
            else
              neighX--;

            // Links that fall off the edge stay null, so edge spaces have null entries.
            if ( neighX < 0 || neighY < 0 || neighX >= width || neighY >= height )
              continue;

            spaceInfo.neighbors[i] = grid[ neighX, neighY ];
          }
        }
      }
    }

    enum GridDirection
    {
      Down,
      Up,
      Right,
      Left
    }
  }
}
