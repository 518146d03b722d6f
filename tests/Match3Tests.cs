/*
 * Plays the match-three mini-game on its 8 by 8 board with simulated taps and drags. Colors reads
 * the board into 64 ints, in the order the Space components are found, with -1 for an empty space
 * or a Max block. HasLine and FindSwap search that array for lines of three and for swaps that
 * would make or avoid one. Swap waits in tenths of a second until the board stops moving, so each
 * test reads a settled board.
 */
using System.Linq;
using Match3;
using UnityEngine;
using Xunit;

public class Match3Tests : GameTest
{
	static Board Board { get { return Board.Instance; } }

	/// A development build past the tutorial (F3, level-up screen tapped through); buys the tier 1 item and uses it as its item button does.
	void Enter()
	{
		BootPastTutorial();
		GameItem item;
		Assert.Equal(Player.PurchaseResult.Success, P.PurchaseItem(GameModule.Instance.GameItemDatabase.GetItem(45), out item));
		Assert.True(item.UseItem());
		Run("wait 2");
	}

	static void Play() { Run("tap Play"); Run("wait 2"); }

	static void Swap(int a, int b)
	{
		Run("drag Space(Clone)#" + a + " Space(Clone)#" + b);
		// The do-while waits at least once, so a swap that only starts moving on a later frame is
		// still awaited.
		do Run("wait 0.1"); while (Board.IsMoving);
	}

	static int[] Colors() { return Board.GetComponentsInChildren<Match3.Space>().Select(s => s.block == null || s.block.blockType == BlockType.Max ? -1 : s.block.color).ToArray(); }

	/// <summary>
	/// The horizontal check needs k % 8 &lt; 6 so that k+2 stays on the same row (k = 5 checks 5, 6
	/// and 7); the vertical check needs k &lt; 48 so that k+16 stays under 64. An empty cell (-1)
	/// never starts a line.
	/// </summary>
	static bool HasLine(int[] c) { return Enumerable.Range(0, 64).Any(k => c[k] >= 0 && (k % 8 < 6 && c[k + 1] == c[k] && c[k + 2] == c[k] || k < 48 && c[k + 8] == c[k] && c[k + 16] == c[k])); }

	/// The first neighbouring pair (reading order) whose swap makes (or, with match false, does not make) a line of three.
	static int[] FindSwap(bool match = true)
	{
		int[] c = Colors();
		for (int i = 0; i < 64; i++)
			foreach (int j in new[] { i % 8 < 7 ? i + 1 : -1, i + 8 < 64 ? i + 8 : -1 })
			{
				if (j < 0) continue;
				// The pair is swapped, tested and swapped back, so c is unchanged for the next
				// pair.
				int t = c[i]; c[i] = c[j]; c[j] = t;
				bool line = HasLine(c);
				t = c[i]; c[i] = c[j]; c[j] = t;
				if (line == match) return new[] { i, j };
			}
		// Returns null when no pair qualifies, for example when match is false and every swap
		// makes a line.
		return null;
	}

	[Fact]
	public void Tier1ItemPlaysFromTheStartDialogToTheResultScreenAndPaysItsXpOnTheHub()
	{
		Enter();
		Assert.Equal(ScreenType.Match3Screen, ScreenManager.Instance.ActiveScreen._ScreenType);
		Assert.Contains("winConditionsLabel: Score 6000 points in 15 moves.", Run("show"));
		Play();
		int[] swap;
		// Plays up to 30 turns, stopping early when the moves run out or no matching swap is left.
		for (int turn = 0; turn < 30 && Board.MovesLeft > 0 && (swap = FindSwap()) != null; turn++)
			Swap(swap[0], swap[1]);
		Run("wait 1");
		// If the moves ran out, the continue offer may be open; Close declines it.
		if (GameHost.FindActive("Continue") != null) Run("tap Close");
		Assert.Contains("HighScore: " + Board.score, Run("show"));
		Run("tap Finish");
		Run("wait 1");

		int score = Board.score;
		Assert.Equal(ScreenType.ResultScreen, ScreenManager.Instance.ActiveScreen._ScreenType);
		Assert.Equal(score, ResultScreenData.score);
		// The XP is rounded down to hundreds and compared with the score band: a score of 12500
		// gives 200, and exactly 6000 gives 0.
		Assert.Equal(score > 16000 ? 300 : score > 12000 ? 200 : score > 6000 ? 100 : 0, ResultScreenData.xp / 100 * 100);
		Assert.Equal(score, P.GetMiniGameHighScore(Actions.EnterMiniGame_Match3Tier1));

		int level = P.Level;
		float xp = Xp;
		Run("wait 25");
		Run("tap ResultScreen(Clone)");
		Run("wait 4");
		Assert.Equal(ScreenType.CharacterScreen, ScreenManager.Instance.ActiveScreen._ScreenType);
		Assert.Equal(level + 1, P.Level);
		// The level-up used up the old level's requirement, so the bar holds the old XP plus the
		// reward minus GetXP(level), to three decimals.
		Assert.Equal(xp + ResultScreenData.xp - GameModule.Instance.LevelXPTable.GetXP(level), Xp, 3);
	}

	[Fact]
	public void StartingBoardIsRerolledUntilItHasAMoveAndNoReadyLine()
	{
		Enter();
		Play();
		Assert.True(Colors().All(c => c >= 0));
		Assert.False(HasLine(Colors()));
		Assert.NotNull(FindSwap());
	}

	[Fact]
	public void SwapWithoutAMatchIsUndoneAndAMatchClearsScoresAndRefills()
	{
		Enter();
		Play();
		int[] before = Colors(), none = FindSwap(false);
		Swap(none[0], none[1]);
		Assert.Equal(before, Colors());
		// A rejected swap does not use up any of the 15 moves.
		Assert.Equal(15, Board.MovesLeft);

		int[] match = FindSwap();
		Swap(match[0], match[1]);
		Assert.Equal(14, Board.MovesLeft);
		Assert.True(Board.score >= 300);
		Assert.True(Colors().All(c => c >= 0));
		Assert.False(HasLine(Colors()));
	}

	[Fact]
	public void RunningOutOfMovesStopsSwapsAndOffersFiveMoreMoves()
	{
		Enter();
		// MaxMoves is set before Play so the board starts with a single move.
		Board.MaxMoves = 1;
		Play();
		int[] match = FindSwap();
		Swap(match[0], match[1]);
		Run("wait 1");
		Assert.Equal(0, Board.MovesLeft);
		Assert.NotNull(GameHost.FindActive("Continue"));
		int[] before = Colors();
		match = FindSwap();
		Swap(match[0], match[1]);
		// With no moves left, a swap leaves the board unchanged.
		Assert.Equal(before, Colors());

		Run("tap Continue");
		Run("wait 1");
		Assert.Equal(5, Board.MovesLeft);
		Assert.Null(GameHost.FindActive("Continue"));
		Swap(match[0], match[1]);
		Assert.Equal(4, Board.MovesLeft);
	}
}
