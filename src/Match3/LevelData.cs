/*
 * Serializable description of one level: grid size, tile types, move limit, star thresholds, win
 * condition and grid style. GetWinConditionDesc turns the win condition into a localized sentence
 * whose placeholders are filled from the level's own values.
 */
using System.Collections.Generic;

namespace Match3
{
	[System.Serializable]
	public class LevelData
	{
        public int level;
		public WinCondition winConditions;
		public GridStyle gridStyle;
		public int rows = 8;
		public int cols = 8;
        public int starScore1 = 6000;
		public int starScore2 = 12000;
		public int starScore3 = 16000;
        public int MaxMoves = 20;

        /// <summary>
        /// Stored row by row, with cols entries per row.
        /// </summary>
        public List<TileTypes> tileTypes = new List<TileTypes>();

        public int TargetScore
        {
            get
            {
                // The target is the first star threshold, 6000 by default.
                return starScore1;
            }
        }

		public TileTypes GetTileType(int i, int j)
		{
			// Row-major lookup: with cols = 8, cell (3, 2) reads index 8 * 2 + 3 = 19.
			return tileTypes[cols * j + i];
		}

		public string GetWinConditionDesc()
		{
			string winDescription;

			switch (winConditions)
			{
			case WinCondition.ReachScore:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_REACH_SCORE");
				break;

			case WinCondition.ClearBoard:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_CLEAR_BOARD");
				break;

			case WinCondition.RescueItems:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_RESCUE_ITEMS");
				break;

			case WinCondition.ReachScoreAndClearBoard:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_REACH_SCORE_AND_CLEAR_BOARD");
				break;

			case WinCondition.ReachScoreAndRescueItems:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_REACH_SCORE_AND_RESCUE_ITEMS");
				break;

			case WinCondition.ClearBoardAndRescueItems:
				winDescription = Localization.Get("MATCH_3_WIN_CONDITION_DESC_CLEAR_BOARD_AND_RESCUE_ITEMS");
				break;

			default:
				WelteTix.DebugLog.Warning("Unhandled win condition", WelteTix.DebugType.Game);
				// Unknown conditions return an empty string, with no placeholder substitution.
				return string.Empty;
			}

			// Every template gets all three replacements; a template without a given placeholder
			// is left unchanged by that Replace.
			winDescription = winDescription.Replace("[MOVES]", MaxMoves.ToString());
			winDescription = winDescription.Replace("[SCORE]", TargetScore.ToString());
			winDescription = winDescription.Replace("[RESCUE_ITEMS]", GetRescueItemsDesc());

			return winDescription;
		}

		private string GetRescueItemsDesc()
		{
			return "**RESCUE_ITEMS**";
		}
	}
}
