using UnityEngine;
using System.Collections.Generic;
using System;

namespace Match3 {
    /// <summary>
    /// Utility class for setting sprite art and its depth relative to other game objects.
    /// </summary>
    class Utility {
        /// <summary>
        /// Sets the sprite art and depth of a game object to a given value.
        /// <para />
        /// The sprite's depth in the UI heirarchy is specified as the sum of its immediate parent's depth and the 
        /// depth offset specified.  A higher depth places it on top of other overlapping UI elements on screen 
        /// (UI elements near the bottom/right).
        /// </summary>
        /// <param name="go">The game object with a UISprite component.</param>
        /// <param name="data">Target draw order/depth and sprite art.</param>
        static public void SetSpriteData(GameObject go, SpriteData data) {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.atlas = data.atlas;
            sprite.spriteName = data.spriteName;
            UIWidget container = NGUITools.FindInParents<UIWidget>(go.transform.parent.gameObject);
            sprite.depth = container.depth + data.depth;
        }
    }

    /// <summary>
    /// Stores references to prefabs used by Board.cs to build the grid.
    /// </summary>
    [Serializable]
    public class Prefabs {
        public GameObject background, hint;
        public Block block;
        public Space space;
        public BugSplatBase normalParticleSystem;
        public ParticleSystem longParticleSystem, overlapParticleSystem, overlapGemParticleSystem, maxParticleSystem;
    }

    /// <summary>
    /// An element of the info grid used when initializing board pieces.  For instance, not all indices in the info grid
    /// are filled with a valid space.  This class encapsulates which spaces are valid and which should be null.
    /// </summary>
    public class SpaceInfo {
        public Vector2 position;
        public Space space;
        /// <summary>
        /// empty marks an index with no valid space.
        /// </summary>
        public bool empty, matched;
        public SpaceInfo[] neighbors;
    }

    /// <summary>
    /// The space overriding system is used to override default block behavior on particular board spaces.
    /// 
    /// For instance, they can be set to always spawn with a particular block type, color, or not at all (empty).  
    /// Each space can be associated with an override, and the overrides should be placed in a list in the Board object's
    /// inspector.
    /// </summary>
    public class SpaceOverride {
        public BlockType blockType;
        public int color;
        public SpaceInfo spaceInfo;
    }

    /// <summary>
    /// Stores the fall ends, match ends and spawn vector of one direction on the board.
    /// </summary>
    class Direction {
        public List<Space> fallEnds = new List<Space>(), matchEnds = new List<Space>();
        public Vector2 spawnVector;
    }

    /// <summary>
    /// Used for finding good places to put 3 or more in a row for swapping or activating special gems.
    /// Stores graph-based line segment cluster information used to create (and potentially combine) specials to
    /// maximize board cleared per swap/special activation.
    /// </summary>
    class Solution {
        public HashSet<Block> blocks = new HashSet<Block>();
        public Dictionary<Space, float> spaces = new Dictionary<Space, float>();
        public Dictionary<BlockType, List<List<Space>>> specialsToCreate = new Dictionary<BlockType, List<List<Space>>>();
        public HashSet<Space> specialsToUse = new HashSet<Space>();

        static BlockType[] specialTypes = {BlockType.Long, BlockType.Overlap, BlockType.Max};

        public Solution() {
            // Every special type gets an empty list up front, so looking up Long, Overlap or Max
            // never misses a key.
            foreach(BlockType blockType in specialTypes) {
                specialsToCreate.Add(blockType, new List<List<Space>>());
            }
        }

        /// <summary>
        /// Adds a space for later furhter computation during specials creation/using.
        /// </summary>
        /// <param name="space">The space to add to the solution.</param>
        /// <param name="delay">The (artificial) delay past when the user activates or swaps the solution</param>
        public void Add(Space space, float delay) {
            // Spaces without a block add nothing to the solution.
            if (space.block == null) {
                return;
            }
            // Each block is counted once and keeps its first delay. This also stops spaces.Add
            // from throwing on a repeated space key.
            if (!blocks.Add(space.block)) {
                return;
            }
            space.block.SetDelay(delay);
            spaces.Add(space, delay);
            // Blocks that are not Normal are recorded so their special effects can be activated.
            if (space.block.blockType != BlockType.Normal) {
                specialsToUse.Add(space);
            }
        }
    }

}
