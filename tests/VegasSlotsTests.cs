/*
 * Tests for the slot machine scene. Each test stakes spins from a fixed Random seed, steps engine
 * time, and reads the outcome from PlayerPrefs, TextMesh labels and the reels. The expected sums
 * use the default stake of 9 lines at bet 1, so a spin costs 9 coins and 1000 coins drops to 991.
 * Free spins, the bonus pick game, the gamble panel, auto spin and the level-up popup all grow out
 * of such a spin and are checked the same way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// VegasSlots entered from the Lobby. Boards come from Random's seed at the spin (rows top, middle, bottom, as "Spin(seed)" notes).
public class VegasSlotsTests : Play
{
	static VegasSlots Machine { get { return Camera.main.GetComponent<VegasSlots>(); } }
	static float Coins { get { return PlayerPrefs.GetFloat("Coins"); } }
	static int Spins { get { return PlayerPrefs.GetInt("SpinCount"); } }
	static GameObject Any(string name) { return Engine.Objects.First(g => g.name == name); }

	static void Spin(int seed)
	{
		Random.seed = seed;
		Click("Spin");
	}

	// The face icons of a row, left to right: 0 top, 1 middle, 2 bottom.
	static string Row(int row)
	{
		// slotOrder is read from its end, so row 0 is the last element of each reel and row 2 is
		// the third from last.
		return string.Join(" ", Machine.reelInfo.Select(r => r.slotOrder[r.slotOrder.Length - 1 - row].sprite.GetComponent<SpriteRenderer>().sprite.name));
	}

	static void RunUntil(System.Func<bool> done)
	{
		// Gives up after 300 frames of 1/30 s, which is ten seconds of game time, and then the
		// assert fails.
		for (int i = 0; i < 300 && !done(); i++) Engine.Frame(1 / 30f);
		Assert.True(done());
	}

	[Fact]
	public void SpinCostsTheBetAndPaysTheLinesWhenTheFifthReelStops()
	{
		Profile(1000);
		// A count of 49 means this spin is the 50th; the asserts show the counter wrapping to 0
		// and one Candy being granted.
		PlayerPrefs.SetInt("SpinCount", 49);
		Enter("VegasSlots");
		Spin(0); // Cherry Lemon Lemon Lemon Seven / Lemon Cherry Scatter Bonus Cherry / Seven Scatter Cherry Bonus Wild
		Assert.Equal(991f, Coins);
		// The 9 experience equals the 9 coins staked.
		Assert.Equal(9f, PlayerPrefs.GetFloat("Experience"));
		Assert.Equal(0, Spins);
		Assert.Equal(1, PlayerPrefs.GetInt("Candy"));
		RunUntil(() => !Machine.reelInfo[0].spinning);
		Assert.True(Machine.reelInfo[4].spinning);
		RunUntil(() => !Machine.spinning);
		Assert.Equal("14", Text("TotalWin")); // line 4 Cherry x3 = 2, line 8 Lemon x4 = 12
		Assert.Equal(1005f, Coins);
		Assert.True(Shown("Line 4") && Shown("Line 8") && !Shown("Line 1"));
		// The stored coins already hold 991 + 14 = 1005, but the label still shows 991 until the
		// two seconds below have passed.
		Assert.Equal(991f.ToString("n2"), Text("Coins"));
		Engine.Run(0.15f);
		Assert.Equal("Cherry lit Lemon lit Lemon lit Lemon lit Seven", Row(0));
		Engine.Run(2);
		Assert.Equal(1005f.ToString("n2"), Text("Coins"));
		NoScriptThrew();
	}

	[Fact]
	public void ReelsHoldEveryIconOfTheTableTheLastToo()
	{
		Profile(1000);
		Enter("VegasSlots");
		// The set of icon names in the pay table must equal the distinct sprite names found on all
		// the reels.
		Assert.Equal(Machine.iconInfo.Select(i => i.Name).OrderBy(n => n), Machine.reelInfo.SelectMany(r => r.slotOrder).Select(o => o.sprite.GetComponent<SpriteRenderer>().sprite.name).Distinct().OrderBy(n => n));
		NoScriptThrew();
	}

	[Fact]
	public void SpinWithTooFewCoinsDoesNothing()
	{
		// 8 coins is one short of the 9-coin total bet.
		Profile(8);
		Enter("VegasSlots");
		Click("Spin");
		Assert.False(Machine.spinning);
		Assert.Equal(8f, Coins);
		Assert.Equal(0, Spins);
		NoScriptThrew();
	}

	[Theory]
	[InlineData(2783, "Wild Seven Seven Lemon Bell", "30")]
	[InlineData(5970, "Seven Wild Seven Cherry Lemon", "30")]
	[InlineData(438, "Wild Wild Bonus Bell Lemon", "2")]
	[InlineData(141, "Seven Seven Bonus Cherry Bell", "")]
	public void OneLinePaysTheRunFromTheLeftWithWildsStandingIn(int seed, string middle, string win)
	{
		Profile(1000);
		Enter("VegasSlots");
		// One click of each takes the machine to 1 line at bet 2, so every spin here costs 2 and
		// the coins expected are 998 plus the win.
		Click("DecreaseLines");
		Click("DecreaseBet");
		Assert.Equal("1", Text("LineCount"));
		Assert.Equal("2", Text("BetAmount"));
		Spin(seed);
		Engine.Run(2);
		Assert.Equal(middle, Row(1));
		Assert.Equal(win, Text("TotalWin"));
		// An empty TotalWin means nothing was paid, as with two Sevens followed by Bonus.
		Assert.Equal(998 + (win == "" ? 0 : float.Parse(win)), Coins);
		NoScriptThrew();
	}

	[Fact]
	public void ControlsSetLinesAndBetShowThePayTableAndLeave()
	{
		Profile(1000);
		Enter("VegasSlots");
		Click("IncreaseLines");
		Click("IncreaseBet");
		Assert.Equal("8", Text("LineCount"));
		Assert.Equal("0.5", Text("BetAmount"));
		Click("DecreaseLines");
		Click("DecreaseBet");
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("1", Text("BetAmount"));
		Spin(0);
		// While the reels turn, none of these buttons changes the lines or the bet.
		foreach (string b in new[] { "IncreaseLines", "DecreaseBet", "MaxBet" }) Click(b);
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("1", Text("BetAmount"));
		Engine.Run(2);
		Click("IncreaseLines");
		Click("MaxBet");
		Assert.Equal("9", Text("LineCount"));
		Assert.Equal("50", Text("BetAmount"));
		Assert.Equal("450", Text("TotalBet"));
		Click("PayTable");
		Assert.True(Shown("paytable"));
		Click("paytable");
		Assert.False(Shown("paytable"));
		Click("Lobby");
		Assert.Equal("Lobby", Application.loadedLevelName);
		NoScriptThrew();
	}

	[Theory]
	[InlineData("DecreaseLines", 1, "LineCount", "1")]
	[InlineData("IncreaseLines", 10, "LineCount", "8")]
	[InlineData("DecreaseBet", 8, "BetAmount", "0.1")]
	[InlineData("IncreaseBet", 5, "BetAmount", "25")]
	public void LinesAndBetWrapAtBothEnds(string button, int clicks, string display, string shown)
	{
		Profile(1000);
		Enter("VegasSlots");
		for (int i = 0; i < clicks; i++) Click(button);
		Assert.Equal(shown, Text(display));
		NoScriptThrew();
	}

	[Fact]
	public void ScattersGiveFreeSpinsAtNoCost()
	{
		Profile(1000);
		Enter("VegasSlots");
		Spin(1); // Wild Scatter Scatter Lemon Bell / Scatter Seven Lemon Lemon Wild / Lemon Cherry Cherry Lemon Bell
		Engine.Run(1.7f);
		Assert.True(Shown("FreeSpin"));
		Assert.Equal("3", Text("scatter_count"));
		Click("Spin");
		// During free spins, neither Spin nor the line buttons act, so the coins stay at 991 and
		// the lines at 9.
		Click("IncreaseLines");
		Assert.Equal(991f, Coins);
		Assert.Equal("9", Text("LineCount"));
		for (int left = 2; left >= 0; left--)
		{
			float coins = Coins;
			int spins = Spins;
			// The coins are sampled on the frame just before SpinCount rises, so the assert after
			// the loop shows that a free spin takes no stake.
			for (int i = 0; i < 200 && Spins == spins; i++)
			{
				coins = Coins;
				Engine.Frame(1 / 30f);
			}
			Assert.Equal(spins + 1, Spins);
			Assert.Equal(coins, Coins);
			Engine.Frame(1 / 30f);
			// When the last free spin is used, the scatter label is gone, and that is read as "0".
			Assert.Equal(left.ToString(), Shown("scatter") ? Text("scatter_count") : "0");
		}
		Engine.Run(2);
		Assert.False(Shown("scatter") || Shown("FreeSpin"));
		Click("Spin");
		// One paid spin, three free spins and this paid spin make 5.
		Assert.Equal(5, Spins);
		NoScriptThrew();
	}

	[Theory]
	[InlineData(1, 3, "3")]
	[InlineData(102, 4, "8")]
	[InlineData(526, 5, "15")]
	public void ScattersGiveScattersTimesScattersLessTwoFreeSpins(int seed, int scatters, string spins)
	{
		Profile(1000);
		Enter("VegasSlots");
		Spin(seed);
		Engine.Run(1.7f);
		// The scatters are counted over all three rows, not only the pay lines. The free spins
		// given equal n × (n − 2): 3×1 = 3, 4×2 = 8 and 5×3 = 15.
		Assert.Equal(scatters, Enumerable.Range(0, 3).Sum(r => Row(r).Split(' ').Count(n => n == "Scatter")));
		Assert.Equal(spins, Text("scatter_count"));
		NoScriptThrew();
	}

	float BonusRound(int seed, int picks)
	{
		Spin(seed);
		RunUntil(() => Shown("BonusWord"));
		float coins = Coins;
		// Once the bonus word is up, Spin charges nothing.
		Click("Spin");
		Assert.Equal(coins, Coins);
		// At 2.9 s the pick game is still not shown, and by 3.2 s the bonus word has gone.
		Engine.Run(2.9f);
		Assert.False(Shown("BonusGameManager"));
		Engine.Run(0.3f);
		Assert.False(Shown("BonusWord"));
		Assert.Equal(picks.ToString(), Text("bonus_left"));
		// The bet stays at 1 during the pick game.
		Click("IncreaseBet");
		Assert.Equal("1", Text("BetAmount"));
		float won = 0;
		for (int i = 1; i <= picks; i++)
		{
			// Each box's value is added before it is clicked, and every click lowers bonus_left by
			// one.
			won += GameObject.Find("LuckyBox" + i).GetComponent<BonusObjectValue>().Value;
			Click("LuckyBox" + i);
			Assert.Equal((picks - i).ToString(), Text("bonus_left"));
		}
		// A click beyond the allowed picks leaves bonus_left at 0.
		Click("LuckyBox" + (picks + 1));
		Assert.Equal("0", Text("bonus_left"));
		Engine.Run(4.5f);
		Assert.False(Shown("BonusGameManager"));
		Assert.Equal(won.ToString(), Text("TotalWin"));
		return won;
	}

	[Fact]
	public void BonusIconsOnALineOpenAPickGameTwice()
	{
		Profile(1000);
		Enter("VegasSlots");
		float won = BonusRound(745, 4); // middle row Bonus Bonus Bonus Bonus Lemon
		Assert.Equal(new[] { 150f, 500, 75, 100, 50, 25, 250 }, Enumerable.Range(1, 7).Select(i => Any("LuckyBox" + i).GetComponent<BonusObjectValue>().Value)); // 75 and 100 kept their boxes
		Assert.Equal(991 + won, Coins);
		won += BonusRound(3, 3); // top row Lemon Bonus Lemon Bonus Bonus
		// The second round's spin staked another 9 coins, so the base falls to 982.
		Assert.Equal(982 + won, Coins);
		NoScriptThrew();
	}

	[Fact]
	public void BonusResultOkPaysAndClosesTheBonusGame()
	{
		Profile(1000);
		Enter("VegasSlots");
		// Opens the result panel directly, with a value of 150 and no picks left, without playing
		// a round.
		Any("BonusGameManager").SetActive(true);
		Any("bonus_result").SetActive(true);
		GameObject.Find("bonus_value").GetComponent<TextMesh>().text = "150";
		GameObject.Find("bonus_left").GetComponent<TextMesh>().text = "0";
		Click("bonus_result_ok1");
		Assert.Equal(1150f, Coins);
		Assert.Equal(1150f.ToString("n2"), Text("Coins"));
		Assert.False(Shown("bonus_result") || Shown("BonusGameManager"));
		Assert.Equal("0", Any("bonus_value").GetComponent<TextMesh>().text);
		// Pressing OK pays the value, sets bonus_value back to 0 and bonus_left back to 3.
		Assert.Equal("3", Any("bonus_left").GetComponent<TextMesh>().text);
		NoScriptThrew();
	}

	[Fact]
	public void AutoSpinSpinsEveryThreeSecondsUntilStopped()
	{
		Profile(1000);
		Enter("VegasSlots");
		Random.seed = 0;
		Click("setting");
		Assert.True(Shown("auto_manager") && Shown("auto_stop") && !Shown("setting"));
		// Turning auto spin on spins at once.
		Assert.Equal(1, Spins);
		Engine.Run(4.1f);
		// The second auto spin comes between 4.1 s and 4.4 s after the first.
		Assert.Equal(1, Spins);
		Engine.Run(0.3f);
		Assert.Equal(2, Spins);
		Click("auto_stop");
		Assert.True(!Shown("auto_manager") && !Shown("auto_stop") && Shown("setting"));
		Engine.Run(6);
		Assert.Equal(2, Spins);
		NoScriptThrew();
	}

	[Theory]
	[InlineData(1, false)] // three scatters
	[InlineData(0, true)] // a win of 14
	public void AutoSpinEndsWithFreeSpinsOrTheGamble(int seed, bool gamble)
	{
		Profile(1000);
		Enter("VegasSlots");
		Random.seed = seed;
		Click("setting");
		Engine.Run(1.5f);
		if (gamble) Click("gemble_start");
		Engine.Frame(1 / 30f);
		Assert.True(!Shown("auto_manager") && !Shown("auto_stop") && Shown("setting"));
		NoScriptThrew();
	}

	[Fact]
	public void GambleDoublesTheWinAndCollectsIt()
	{
		Profile(1000);
		Enter("VegasSlots");
		Spin(0);
		Engine.Run(2);
		Click("gemble_start");
		// Opening the gamble moves the 14 won into the gamble stake, clears TotalWin and leaves
		// coins unpaid at 991.
		Assert.Equal("14", Text("gemble_value"));
		Assert.Equal("", Text("TotalWin"));
		Assert.Equal(991f, Coins);
		Assert.False(Shown("gemble_start"));
		Random.seed = 1;
		// With seed 1, red wins and doubles the stake to 28; collecting it gives 991 + 28 = 1019.
		Click("gemble_red");
		Assert.Equal("28", Text("gemble_value"));
		Assert.True(Shown("red_card"));
		Click("Gemble");
		Assert.Equal(1019f, Coins);
		Assert.False(Shown("gemblemanager"));
		NoScriptThrew();
	}

	[Fact]
	public void LostGambleClosesThePanelTwoSecondsLater()
	{
		Profile(1000);
		Enter("VegasSlots");
		Spin(0);
		Engine.Run(2);
		Click("gemble_start");
		Random.seed = 0;
		Click("gemble_black");
		// A loss drops the stake to 0. The panel is still up after 1 s, is closed by 2.1 s, and
		// nothing is paid.
		Assert.Equal("0", Text("gemble_value"));
		Host.Wait(1, true);
		Assert.True(Shown("gemblemanager"));
		Host.Wait(1.1f, true);
		Assert.False(Shown("gemblemanager"));
		Assert.Equal(991f, Coins);
		NoScriptThrew();
	}

	[Fact]
	public void LevelUpPopupPaysLevelTimesAThousand()
	{
		// A threshold of 5 is crossed by the 9 experience of one spin. The popup offers level 2 ×
		// 1000 = 2000, and OK brings the coins to 991 + 2000 = 2991.
		Profile(1000, 1, 5);
		Enter("VegasSlots");
		Spin(1);
		Engine.Run(0.1f);
		Assert.True(Shown("levelup"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal("2000", Text("level_up_value"));
		Click("levelup_ok1");
		Assert.Equal(2991f, Coins);
		Assert.False(Shown("levelup"));
		NoScriptThrew();
	}
}
