/*
 * Plays the CandySpin wheel machine and the DropSlots cascade machine through clicks and timed
 * frame runs, with a seed set just before each spin to fix the outcome. Checks cover coins and
 * experience in PlayerPrefs and the player's User.coins, display texts, whether Spin is lit, and
 * which symbol objects the DropSlots script holds before and after each drop. Drop prepares a
 * DropSlots game after its first deal, and Column and Board read its columns for comparison across
 * steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// CandySpin (RullRecGame and its rullrec_game wheel) and DropSlots, played through the player's scenes.
public class MachinesTests : Play
{
	static float Coins { get { return PlayerPrefs.GetFloat("Coins"); } }
	/// <summary>
	/// Spin reads as lit when its material is white; dimmed means a spin is in progress. Find needs
	/// the button active with a BoxCollider.
	/// </summary>
	static bool Lit(string button) { return Host.Find(button).GetComponent<SpriteRenderer>().material.color == Color.white; }

	// DropSlots after its first deal; the next spin's symbols come from that seed.
	static DropSlots Drop(int seed)
	{
		Profile(1000);
		Enter("DropSlots");
		// The one-second run lets the first deal finish before the seed is set, so only the next
		// spin depends on it.
		Engine.Run(1);
		UnityEngine.Random.seed = seed;
		return Camera.main.GetComponent<DropSlots>();
	}

	// The symbols of column c (0 is the left one) as the script holds them, bottom first; moved symbols keep their old positions.
	static GameObject[] Column(int c) { return Camera.main.GetComponent<DropSlots>().reelInfo[c].slotOrder.Select(s => s.sprite).ToArray(); }
	/// <summary>
	/// Board returns all five columns, left to right. A destroyed or missing symbol tests false in
	/// Unity, which the drop checks rely on.
	/// </summary>
	static GameObject[][] Board() { return Enumerable.Range(0, 5).Select(Column).ToArray(); }

	[Fact]
	public void CandySpinTurnsTheWheelAndPaysItsPrize()
	{
		Profile(1000);
		Enter("CandySpin");
		UnityEngine.Random.seed = 11;
		Click("Spin");
		// Nine lines at 0.1 cost 0.9 and give 0.9 experience.
		Assert.Equal(999.1, Coins, 1);
		Assert.Equal(0.9, PlayerPrefs.GetFloat("Experience"), 1);
		Assert.False(Lit("Spin"));
		Engine.Run(2);
		// The countdown text runs from 2 to 0 while the wheel turns, and the win shows only at the
		// end: 999.1 + 9000 = 9999.1.
		Assert.Equal("2", Text("start_text"));
		Assert.Equal("", Text("TotalWin"));
		Engine.Run(2);
		Assert.Equal("0", Text("start_text"));
		Assert.Equal("9000", Text("TotalWin"));
		Assert.Equal(9999.1, Coins, 1);
		Assert.Equal(9999.1, User.coins, 1);
		Assert.True(Lit("Spin"));
		Assert.True(Shown("gemble_start"));
		NoScriptThrew();
	}

	[Fact]
	public void CandySpinLinesWrapPayTableHidesOnClickLobbyLoads()
	{
		Profile(1000);
		Enter("CandySpin");
		// In this scene the line count goes 9 to 8 on IncreaseLines, 8 to 9 and then to 1 on two
		// DecreaseLines, and 1 back to 9 on IncreaseLines.
		Click("IncreaseLines");
		Assert.Equal("8", Text("LineCount"));
		Click("DecreaseLines");
		Click("DecreaseLines");
		Assert.Equal("1", Text("LineCount"));
		Click("IncreaseLines");
		Click("IncreaseBet");
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("0.1", Text("BetAmount"));
		Click("PayTable");
		Assert.True(Shown("paytable"));
		Click("paytable");
		Assert.False(Shown("paytable"));
		Assert.Equal(1000f, Coins);
		Click("Lobby");
		Assert.Equal("Lobby", Application.loadedLevelName);
		NoScriptThrew();
	}

	[Fact]
	public void CandySpinLevelUpPaysAndAWinIsGambledAndCollected()
	{
		// Starting with 0.5 experience, the spin's 0.9 levels up, paying 2000 on ok: 9999.1 + 2000
		// = 11999.1.
		Profile(1000, 1, 0.5f);
		Enter("CandySpin");
		UnityEngine.Random.seed = 11;
		Click("Spin");
		Engine.Run(4);
		Assert.Equal("2000", Text("level_up_value"));
		Click("levelup_ok1");
		Assert.False(Shown("levelup"));
		Assert.Equal(11999.1, Coins, 1);
		// Starting the gamble stakes the 9000 win out of the coins, leaving 2999.1. Seed 1 makes
		// red win, doubling to 18000, and collecting gives 2999.1 + 18000.
		Click("gemble_start");
		Assert.Equal("9000", Text("gemble_value"));
		Assert.Equal(2999.1, Coins, 1);
		UnityEngine.Random.seed = 1;
		Click("gemble_red");
		Assert.Equal("18000", Text("gemble_value"));
		Click("Gemble");
		Assert.False(Shown("gemblemanager"));
		Assert.Equal(20999.1, Coins, 1);
		Assert.Equal(20999.1, User.coins, 1);
		NoScriptThrew();
	}

	// Seeds 11, 14 and 3 stop the wheel at cnt 0, 10 and 7; the prize is reward_coin[cnt + 1], and cnt 7 becomes 0 in the first five turns.
	[Theory]
	[InlineData(11, 9, 0, "9000")]
	[InlineData(14, 9, 0, "22500")]
	[InlineData(14, 1, 0, "2500")]
	[InlineData(3, 9, 4, "9000")]
	[InlineData(3, 1, 5, "1000000")]
	public void WheelPaysRewardCoinAfterItsStopTimesTheLines(int seed, int lines, int turns, string prize)
	{
		Profile(1000);
		Enter("CandySpin");
		// One DecreaseLines takes the count from 9 to 1, so lines % 9 presses give the wanted
		// count. The prize scales with the lines: 2500 × 9 = 22500.
		for (int i = 0; i < lines % 9; i++) Click("DecreaseLines");
		GameObject.Find("rullrec_game").GetComponent<rullrec_game>().spin_count = turns;
		UnityEngine.Random.seed = seed;
		Click("Spin");
		Engine.Run(4.5f);
		Assert.Equal(prize, Text("TotalWin"));
		// The coins lose 0.1 per line and gain the prize, compared to whole coins.
		Assert.Equal(1000 - 0.1 * lines + int.Parse(prize), Coins, 0);
		NoScriptThrew();
	}

	[Theory]
	[InlineData("CandySpin")]
	[InlineData("DropSlots")]
	public void SpinWithTooFewCoinsDoesNothing(string scene)
	{
		// 0.5 coins is below either machine's spin cost, so nothing is charged and Spin stays lit.
		Profile(0.5f);
		Enter(scene);
		Engine.Run(1);
		Click("Spin");
		Engine.Run(1);
		Assert.Equal(0.5f, Coins);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Experience"));
		Assert.True(Lit("Spin"));
		NoScriptThrew();
	}

	[Fact]
	public void DropSlotsSpinOpensTheDoorsDealsColumnByColumnAndStoresTheCoins()
	{
		Drop(0);
		GameObject[][] before = Board();
		Click("Spin");
		// DropSlots charges 9 per spin. The trap doors open from the left, so after 1.3 s column 0
		// is refilled while column 4 is still empty.
		Assert.Equal(991f, Coins);
		Assert.False(Shown("trapdoor1"));
		Assert.True(Shown("trapdoor5"));
		Assert.False(Lit("Spin"));
		Engine.Run(1.3f);
		Assert.All(Column(0), g => Assert.True(g));
		Assert.All(Column(4), g => Assert.False(g));
		Engine.Run(1);
		// After the whole drop every symbol is new, none kept from the previous board.
		Assert.All(Board().SelectMany(c => c), g => Assert.True(g && !before.Any(c => c.Contains(g))));
		Assert.True(Shown("trapdoor1"));
		Assert.True(Lit("Spin"));
		Assert.Equal("", Text("TotalWin"));
		Click("Lobby");
		Engine.Run(0.3f);
		// The coins reach User.coins once the lobby has loaded.
		Assert.Equal(991f, User.coins);
		NoScriptThrew();
	}

	[Fact]
	public void DropSlotsControlsStepAndWrapMaxBetSpinsAndNoneActsWhileDropping()
	{
		Drop(0);
		// Lines wrap 9 to 1 upward and 1 to 9 downward. The bet steps from 1 to 2, wraps below its
		// lowest to 50, and from 50 up to 0.1.
		Click("IncreaseLines");
		Assert.Equal("1", Text("LineCount"));
		Click("DecreaseLines");
		Click("DecreaseLines");
		Assert.Equal("8", Text("LineCount"));
		Click("IncreaseBet");
		Assert.Equal("2", Text("BetAmount"));
		for (int i = 0; i < 5; i++) Click("DecreaseBet");
		Assert.Equal("50", Text("BetAmount"));
		Click("IncreaseBet");
		Assert.Equal("0.1", Text("BetAmount"));
		// MaxBet sets 9 lines at 50 and spins at once: 1000 − 450 = 550.
		Click("MaxBet");
		Assert.Equal(550f, Coins);
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("450", Text("TotalBet"));
		Click("IncreaseLines");
		Click("DecreaseBet");
		Click("MaxBet");
		// While the symbols drop, these presses change neither the lines, the bet nor the coins.
		Click("Spin");
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("50", Text("BetAmount"));
		Assert.Equal(550f, Coins);
		Engine.Run(3);
		Assert.True(Lit("Spin"));
		Click("Lobby");
		Assert.Equal("Lobby", Application.loadedLevelName);
		NoScriptThrew();
	}

	[Fact]
	public void DropSlotsPayTableCoversTheScreenUntilTheNextPress()
	{
		Drop(0);
		Click("PayTable");
		Assert.Contains("texture paytable 0 0 800 600", Engine.Drawn);
		// The first Spin press only closes the full-screen pay table and costs nothing; the second
		// spins.
		Click("Spin");
		Assert.DoesNotContain("texture paytable 0 0 800 600", Engine.Drawn);
		Assert.Equal(1000f, Coins);
		Click("Spin");
		Assert.Equal(991f, Coins);
		NoScriptThrew();
	}

	// Seed 90 deals three scatters and no win, nor do the free spins: three, one 3 s after the last drop ends.
	[Fact]
	public void DropSlotsThreeScattersGiveFreeSpinsAtNoCost()
	{
		Drop(90);
		Click("Spin");
		Engine.Run(3.4f);
		Assert.Equal("3", Text("scatter_count"));
		Click("IncreaseLines");
		// The line count staying 9 shows the IncreaseLines press had no effect while free spins
		// were pending. Coins end at 991, only the first spin's cost.
		Click("Spin");
		Assert.Equal("9", Text("LineCount"));
		Assert.False(Lit("Spin"));
		Engine.Run(4);
		Assert.Equal("2", Text("scatter_count"));
		Engine.Run(7.8f);
		Assert.False(Shown("scatter_count"));
		Assert.False(Shown("trapdoor1"));
		Engine.Run(1.8f);
		Assert.True(Lit("Spin"));
		Assert.Equal(991f, Coins);
		NoScriptThrew();
	}

	// Seed 70 pays 12 (column 3 loses its bottom symbol), the refilled board pays 8, the next board nothing.
	[Fact]
	public void CascadePaysAgainWhileTheRefilledBoardWinsThenStops()
	{
		Drop(70);
		Click("Spin");
		Engine.Run(3);
		GameObject[][] first = Board();
		Assert.Equal("12", Text("TotalWin"));
		// 991 + 12 = 1003, then the refill pays 8 more, reaching 1011. A third board wins nothing,
		// so Spin lights again.
		Assert.Equal(1003f, Coins);
		Engine.Run(1.4f);
		GameObject[][] second = Board();
		Assert.All(second.SelectMany(c => c), g => Assert.True(g));
		Assert.NotEqual(first, second);
		// The two surviving symbols of column 3 fall to become its bottom two.
		Assert.Equal(new[] { first[3][1], first[3][2] }, second[3].Take(2));
		Assert.Equal(1003f, Coins);
		Engine.Run(1.1f);
		Assert.Equal("8", Text("TotalWin"));
		Assert.Equal(1011f, Coins);
		Assert.False(Lit("Spin"));
		Engine.Run(3);
		Assert.True(Lit("Spin"));
		Assert.Equal("", Text("TotalWin"));
		Engine.Run(3);
		Assert.Equal(1011f, Coins);
		NoScriptThrew();
	}

	// Seed 49 read from the right wins 7 on lines that take all three symbols of the right column; it refills, the new board pays 3, and the spin ends.
	[Fact]
	public void CascadeThatEmptiesTheRightColumnRefillsItAndEndsTheSpin()
	{
		// Drop returns the script, so payoutOrder is set before the spin. 991 + 7 = 998, and the
		// refill's 3 makes 1001.
		Drop(49).payoutOrder = PayoutOrder.fromRight;
		Click("Spin");
		Engine.Run(3.1f);
		Assert.Equal(998f, Coins);
		Assert.All(Column(4), g => Assert.False(g));
		Engine.Run(2);
		Assert.All(Column(4), g => Assert.True(g));
		Assert.Equal(1001f, Coins);
		Engine.Run(2.5f);
		Assert.True(Lit("Spin"));
		NoScriptThrew();
	}

	[Fact]
	public void DropSlotsDealsEveryIconOfItsTableTheLastToo()
	{
		DropSlots d = Drop(0);
		string[] dealt = Board().SelectMany(c => c).Select(g => g.name).ToArray();
		Click("Spin");
		Engine.Run(3);
		// The names dealt on the first board and after the spin together must cover every entry of
		// iconInfo, compared as sorted distinct sets.
		Assert.Equal(d.iconInfo.Select(i => i.Name).OrderBy(n => n), dealt.Concat(Board().SelectMany(c => c).Select(g => g.name)).Distinct().OrderBy(n => n));
		NoScriptThrew();
	}

	// Seed 27 wins 12 (four lemons) on a line read from the right and nothing from the left; only winning symbols explode.
	[Theory]
	[InlineData(PayoutOrder.fromLeft, 991, false)]
	[InlineData(PayoutOrder.fromRight, 1003, true)]
	public void DropSlotsPaysFromTheSidePayoutOrderNames(PayoutOrder order, float coins, bool rightColumnExplodes)
	{
		Drop(27).payoutOrder = order;
		Click("Spin");
		Engine.Run(2.6f);
		// Columns are taken after payment and compared after the explosions. The left column never
		// changes, and the right changes only when read from the right, where 991 + 12 = 1003.
		GameObject[] left = Column(0), right = Column(4);
		Assert.Equal(coins, Coins);
		Engine.Run(2);
		Assert.Equal(left, Column(0));
		Assert.Equal(rightColumnExplodes, !right.SequenceEqual(Column(4)));
		NoScriptThrew();
	}
}
