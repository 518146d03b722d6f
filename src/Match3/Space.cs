/*
 * One board cell that holds at most one Block, forwards press and drag input to the Board, and
 * shows a matched overlay that scales in through a Scaler. The Board found in Awake is needed by
 * Start, the input handlers and block spawning.
 */
using UnityEngine;

namespace Match3
{
	public class Space : MonoBehaviour
	{
		public GameObject matchedEffect = null;
		private ParticleSystem matchParticle = null;
		private ParticleSystem MatchedParticle
		{
			get
			{
				if (matchParticle == null)
				{
                    // Instantiates the effect prefab as a child the first time the property is
                    // read.
                    matchParticle = NGUITools.AddChild(gameObject, matchedEffect).particleSystem;
				}
				return matchParticle;
			}
		}
		public Scaler matchedSprite = null;
		private Board board;
		[System.NonSerialized]
		public Block block = null;
		[System.NonSerialized]
		public bool defaultMatched = false;
		[System.NonSerialized]
		public Space[] fallNeighbors= null;
		[System.NonSerialized]
		public bool matched = false;
		[System.NonSerialized]
		public Space[] matchNeighbors = null;
		void Awake()
		{
            // Done in Awake so that board is set before Start reads its GridStyle.
            board = (Board)FindObjectOfType(typeof(Board));
		}

        void Start()
        {
            Utility.SetSpriteData(gameObject, board.GridStyle.GetSpaceSpriteData(Match3.TileTypes.Normal));
			Utility.SetSpriteData(matchedSprite.gameObject, board.GridStyle.GetSpaceSpriteData(Match3.TileTypes.Matched));
        }

		#region Messages
		public void OnPress()
		{
			board.Select(this);
		}
		
		public void OnDragOver()
		{
			board.TrySwapSelectedWith(this);
		}
		#endregion
		
		#region Methods
		public Block CreateBlock()
		{
			if (block == null)
			{
				// Spawned once and then reused; later calls only reset the scale, which a Scaler
				// may have shrunk.
				block = board.prefabs.block.Spawn(transform); 
			}
			
			block.transform.localScale = Vector3.one;
			
			return block;
		}
		
		public bool IsMatchNeighborOf(Space space)
		{
			// matchNeighbors must be assigned before this is called, or the loop throws.
			foreach (Space neighbor in matchNeighbors)
			{
				if (neighbor == space)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// SetMatched only acts on true, so this replays the matched animation only for spaces
		/// matched by default; other spaces are returned to the unmatched state here.
		/// </summary>
		public void ResetMatched()
		{
			if (!defaultMatched)
			{
				// Both components are stopped because ScaleUp, started on this Space, launches its
				// Scale coroutine on the Scaler itself.
				StopAllCoroutines();
				matchedSprite.StopAllCoroutines();
				matched = false;
				matchedSprite.transform.localScale = Vector3.zero;
			}
			SetMatched(defaultMatched, 0);
		}
		
		public void SetBlock(Block newBlock)
		{
			block = newBlock;
			
			if (block != null)
			{
				block.transform.parent = transform;
			}
		}
		
		public void SetMatched(bool newMatched, float delay)
		{
			if (block != null && newMatched == true)
			{
				block.PlayParticleEffect(); 
			}
			
			if (newMatched)
			{
				// A false argument leaves matched and the overlay as they are.
				matched = newMatched;
				matchedSprite.startDelay = delay;
				StartCoroutine(matchedSprite.ScaleUp());
			}
		}
		#endregion
	}
}
