/*
 * Drives the Lobby and Dally scenes as a player would: it sets a profile in PlayerPrefs, enters a
 * scene, clicks objects by name or at screen points, and runs frames. It then checks the loaded
 * scene, visible objects, texts, the lines OnGUI drew, the stored prefs and what billing was
 * asked. Purchases are simulated by setting rullrec.inapp_success, and fixed Random seeds pin down
 * the wheel, gamble and Dally outcomes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Seed 7 (the base's): roulette cnt 9 (1250), triple cnt 9 (3750), gamble win, Dally texts 100/400/2000 and the largest picked.
public class LobbyTests : Play
{
	/// <summary>
	/// Formats like the lobby's coin text, with group separators and two decimals in the current
	/// culture.
	/// </summary>
	static string Coins(float c) { return c.ToString("n2"); }
	static float Stored { get { return PlayerPrefs.GetFloat("Coins"); } }
	/// <summary>
	/// Searches every object, active or not, and throws when none has the name; used where the
	/// object may be hidden.
	/// </summary>
	static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }
	/// <summary>
	/// Matches a whole line OnGUI drew last frame, written as "texture name x y width height".
	/// </summary>
	static bool Drew(string line) { return Engine.Drawn.Contains(line); }
	/// <summary>
	/// Matches the message AndroidManager.Buy logs for that product, which is how a purchase
	/// request is detected.
	/// </summary>
	void Asked(string sku) { Assert.Contains("billing: " + sku + " asked, unpaid", log.ToString()); }

	[Fact]
	public void NewProfileKeepsItsUserDataThroughDallyAndOpensTheRoulette()
	{
		// A new profile is sent from the lobby to Dally within 0.3 s.
		Engine.Load("Lobby");
		Engine.Run(0.3f);
		Assert.Equal("Dally", Application.loadedLevelName);
		// Waits past the two seconds before Dally accepts a pick, so the click below counts.
		Engine.Run(2.1f);
		Click("dally");
		Click("ok");
		Engine.Run(0.3f);
		Assert.Equal("Lobby", Application.loadedLevelName);
		// Exactly one UserData copy exists after the trip, so returning to the lobby does not
		// duplicate it.
		Assert.Single(Engine.Objects, g => g.name == "UserData(Clone)");
		Assert.True(Shown("rullrec_manager"));
		Assert.False(Shown("slot_icon_manager"));
		Assert.Equal(Coins(2000), Text("cointext"));
		NoScriptThrew();
	}

	[Fact]
	public void LobbyShowsTheProfileEveryFrameAndLocksIconsAboveTheLevel()
	{
		// Level 1 is too low for the second machine, so its icon gets the lock texture drawn over
		// it.
		Profile(5000, 1);
		Enter("Lobby");
		Assert.True(Shown("slot_icon_manager"));
		Assert.Equal(Coins(5000), Text("cointext"));
		Assert.Equal("1", Text("leveltext"));
		Assert.True(Drew("texture VegasSlots 20 250 100 100") && Drew("texture DropSlots 140 250 100 100"));
		Assert.True(Drew("texture lock 140 310 40 40"));
		// The prefs are changed directly, and one 0.1 s run is enough for the texts and the lock
		// to follow, because the lobby rereads them.
		PlayerPrefs.SetFloat("Coins", 7000);
		PlayerPrefs.SetInt("Level", 2);
		Engine.Run(0.1f);
		Assert.Equal(Coins(7000), Text("cointext"));
		Assert.Equal("2", Text("leveltext"));
		Assert.DoesNotContain(Engine.Drawn, d => d.StartsWith("texture lock"));
		NoScriptThrew();
	}

	/// <summary>
	/// Icons are drawn 100 wide starting at x 20 and 140, so x 70 hits VegasSlots, x 190 hits
	/// DropSlots, and x 310 hits the third icon. At level 1 the DropSlots click does nothing, and
	/// the third icon never loads a scene.
	/// </summary>
	[Theory]
	[InlineData(1, 70, "VegasSlots")]
	[InlineData(1, 190, "Lobby")]
	[InlineData(2, 190, "DropSlots")]
	[InlineData(2, 310, "Lobby")]
	public void AnIconLoadsItsSceneOnlyWhenUnlockedAndNotComingSoon(int level, float x, string scene)
	{
		Profile(5000, level);
		Enter("Lobby");
		Host.Click(x, 300);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(scene == "Lobby", Shown("slot_icon_manager"));
		NoScriptThrew();
	}

	[Fact]
	public void DraggingScrollsTheIconsButNeverPastTheFirst()
	{
		Profile(5000);
		Enter("Lobby");
		// A 100 px drag to the left moves the first icon from 20 to −329. The 300 px drag back is
		// clamped, leaving it at 20 rather than beyond.
		Host.Execute("drag 500 300 400 300", log);
		Assert.True(Drew("texture VegasSlots -329 250 100 100"));
		Host.Execute("drag 400 300 700 300", log);
		Assert.True(Drew("texture VegasSlots 20 250 100 100"));
		Assert.Equal("Lobby", Application.loadedLevelName);
		NoScriptThrew();
	}

	[Fact]
	public void TheProfileSavedAtTheLastStopSkipsTodaysRewardAndKeepsCoinsLevelAndBonusTime()
	{
		Profile(1234.5f, 2);
		// Stored as a tick count 30 minutes ahead, so the countdown below reads 0 h 29 m once a
		// little time has passed.
		PlayerPrefs.SetString("BonusTime1", (DateTime.Now.Ticks + TimeSpan.FromMinutes(30).Ticks).ToString());
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		// After the reset the profile can only come back from the file. LoadPrefs restores the
		// float coins, int level and string bonus time with their own types.
		Host.SavePrefs(Path.Combine(folder, "PlayerPrefs"));
		Engine.Reset(7);
		Host.LoadPrefs(Path.Combine(folder, "PlayerPrefs"));
		Directory.Delete(folder, true);
		Enter("Lobby");
		Assert.True(Shown("slot_icon_manager"));
		Assert.Equal(Coins(1234.5f), Text("cointext"));
		Assert.Equal("2", Text("leveltext"));
		Click("SpecialBonus");
		Assert.StartsWith("0 h 29 m ", Text("bonus_coin"));
		NoScriptThrew();
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 2)]
	public void FunPopupNeedsFunCheckZeroAndALevelOverOne(int funCheck, int level)
	{
		Profile(5000, level);
		PlayerPrefs.SetInt("FunCheck", funCheck);
		Enter("Lobby");
		Assert.True(Shown("slot_icon_manager"));
		Assert.False(Shown("fun_manager"));
		NoScriptThrew();
	}

	[Fact]
	public void HourlyBonusTakesACandyForAThousandCoinsAndWaitsAnHour()
	{
		Profile(5000);
		// With two candies one is spent: 5000 + 1000 = 6000 coins, and BonusTime1 is set about an
		// hour ahead, hence the 59–60 minute range.
		PlayerPrefs.SetInt("Candy", 2);
		Enter("Lobby");
		Click("SpecialBonus");
		Click("bonus_collect");
		Engine.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Candy"));
		Assert.Equal(6000f, Stored);
		Assert.Equal(Coins(6000), Text("cointext"));
		Assert.Equal("1", Text("candy_text"));
		Assert.Equal("0", Text("lobby_state"));
		long left = long.Parse(PlayerPrefs.GetString("BonusTime1")) - DateTime.Now.Ticks;
		Assert.InRange(left, TimeSpan.FromMinutes(59).Ticks, TimeSpan.FromMinutes(60).Ticks);
		Assert.True(Shown("slot_icon_manager"));
		Click("SpecialBonus");
		Assert.False(Shown("bonus_collect"));
		Assert.StartsWith("0 h 59 m ", Text("bonus_coin"));
		NoScriptThrew();
	}

	[Fact]
	public void HourlyBonusWithoutCandyOnlyClosesThePopup()
	{
		Profile(5000);
		Enter("Lobby");
		Click("SpecialBonus");
		Click("bonus_collect");
		Engine.Run(0.1f);
		Assert.Equal(5000f, Stored);
		Assert.Equal(0, PlayerPrefs.GetInt("Candy"));
		// The "none" default shows BonusTime1 was never written, so the popup offers the collect
		// button again.
		Assert.Equal("none", PlayerPrefs.GetString("BonusTime1", "none"));
		Assert.False(Shown("rullrec_manager"));
		Assert.True(Shown("slot_icon_manager"));
		Click("SpecialBonus");
		Assert.True(Shown("bonus_collect"));
		NoScriptThrew();
	}

	[Fact]
	public void DailyRouletteTurnsOncePaysOnOkAndOffersTheTripleChance()
	{
		Profile(5000);
		// A TripleChance that is not today makes the lobby open the roulette first, hiding the
		// icons.
		PlayerPrefs.SetInt("TripleChance", 0);
		Enter("Lobby");
		Assert.False(Shown("slot_icon_manager"));
		Click("rullrec");
		Assert.False(Shown("double_manager"));
		Engine.Run(4.5f);
		Assert.Equal(Today, PlayerPrefs.GetInt("TripleChance"));
		Assert.Equal("1250", Text("special_bonus"));
		Click("s_ok");
		// Ok pays the wheel result on top of the coins: 5000 + 1250 = 6250.
		Assert.Equal(6250f, Stored);
		Click("rullrec_bg");
		Assert.False(Shown("rullrec_manager"));
		Click("SpecialBonus");
		Click("rullrec");
		// Triple chance only asks billing. Unpaid, it never turns again, and the coins stay at
		// 6250 seven seconds later.
		Click("doublechance");
		Asked("newyork_8");
		Assert.False(Shown("double_manager"));
		Engine.Run(7);
		Assert.False(Shown("rullrec_reward"));
		Assert.Equal(6250f, Stored);
		NoScriptThrew();
	}

	[Fact]
	public void DailyRouletteNeverPaysTheMillion()
	{
		UnityEngine.Random.seed = 3; // draws cnt 7, the 1,000,000 slot
		Profile(5000);
		PlayerPrefs.SetInt("TripleChance", 0);
		Enter("Lobby");
		Engine.Run(5);
		// The wheel stops on the million slot, but the shown and paid prize is 1000.
		Assert.Equal("1000", Text("special_bonus"));
		NoScriptThrew();
	}

	[Fact]
	public void TripleChancePurchaseTurnsAgainAndPaysThreeTimes()
	{
		Profile(5000);
		Enter("Lobby");
		Click("SpecialBonus");
		// A reported purchase makes the wheel turn again and pays three times 1250. The flag is
		// consumed, and 5000 + 3750 = 8750.
		rullrec.inapp_success = true;
		Engine.Run(6.5f);
		Assert.False(rullrec.inapp_success);
		Assert.Equal("3750", Text("special_bonus"));
		Click("s_ok");
		Assert.Equal(8750f, Stored);
		NoScriptThrew();
	}

	[Fact]
	public void BetGoesIntoTheGambleAndTheWinBackToTheCoins()
	{
		Profile(3000);
		Enter("Lobby");
		Click("GiftBonus");
		Assert.False(Shown("slot_icon_manager"));
		// The bet starts at 1000, right doubles it and left halves it back.
		Assert.Equal("1000", Text("bet_value"));
		Click("right_button");
		Assert.Equal("2000", Text("bet_value"));
		Click("left_button");
		Assert.Equal("1000", Text("bet_value"));
		// Confirming takes the bet from the coins (3000 − 1000 = 2000), and the stake shows in the
		// gamble.
		Click("gemble_ok");
		Assert.Equal(2000f, Stored);
		Assert.False(Shown("betting_popup"));
		Assert.Equal("1000", Text("gemble_value"));
		// With seed 7 black wins and doubles the stake to 2000, and gemble_win2 shows what the
		// next double would pay. Collecting adds 2000 to the 2000 left.
		Click("gemble_black");
		Assert.Equal("2000", Text("gemble_value"));
		Assert.Equal("2000", rullrec.temp_value);
		Assert.Equal("$4000", Text("gemble_win2"));
		Click("Gemble");
		Assert.Equal(4000f, Stored);
		Assert.False(Shown("gemblemanager"));
		Assert.True(Shown("slot_icon_manager"));
		NoScriptThrew();
	}

	[Theory]
	[InlineData(3000, "2000", "3000")]
	[InlineData(700, "700", "700")]
	public void BetNeverDoublesPastTheCoins(float coins, string once, string twice)
	{
		Profile(coins);
		Enter("Lobby");
		Click("GiftBonus");
		Click("right_button");
		Assert.Equal(once, Text("bet_value"));
		Click("right_button");
		Click("right_button");
		Assert.Equal(twice, Text("bet_value"));
		Click("cancel");
		Assert.True(Shown("slot_icon_manager"));
		Assert.Equal(coins, Stored);
		NoScriptThrew();
	}

	// Doubling past the coins stakes them all, as a whole number the next press and the gamble can read.
	[Theory]
	[InlineData(1000000000, "1000000000")]
	[InlineData(700.5f, "700")]
	public void BetCappedAtTheCoinsIsAWholeNumberThatCanBeStaked(float coins, string cap)
	{
		Profile(coins);
		Enter("Lobby");
		Click("GiftBonus");
		// 1000 × 2^20 already exceeds a billion, so 21 presses reach the cap. 700.5 is floored to
		// 700, leaving 0.5 coins.
		for (int i = 0; i < 21; i++) Click("right_button");
		Assert.Equal(cap, Text("bet_value"));
		Click("gemble_ok");
		Assert.Equal(cap, Text("gemble_value"));
		Assert.Equal(coins - float.Parse(cap), Stored);
		NoScriptThrew();
	}

	[Fact]
	public void LostGambleLeavesZeroAndBringsTheIconsBackTwoSecondsLater()
	{
		UnityEngine.Random.seed = 0; // the first draw loses
		Profile(3000);
		Enter("Lobby");
		Click("GiftBonus");
		Click("gemble_ok");
		Click("gemble_red");
		// A loss leaves a stake of 0 and shows the black card. After about two seconds the icons
		// return and only the 1000 bet is gone.
		Assert.Equal("0", Text("gemble_value"));
		Assert.True(Shown("black_card"));
		Assert.False(Shown("slot_icon_manager"));
		Host.Wait(2.1f, true);
		Assert.False(Shown("black_card"));
		Assert.True(Shown("slot_icon_manager"));
		Assert.Equal(2000f, Stored);
		NoScriptThrew();
	}

	[Fact]
	public void ReplayPurchaseRestoresTheLastValueAndCancelClosesTheGamble()
	{
		UnityEngine.Random.seed = 0;
		Profile(3000);
		Enter("Lobby");
		Click("GiftBonus");
		Click("gemble_ok");
		Engine.Run(0.1f);
		Click("gemble_red");
		GameObject replay = Named("replay_manager");
		replay.SetActive(true); // no script shows it
		Engine.Run(0.1f);
		Assert.Equal("0", Text("gemble_value"));
		// A purchase while the replay popup is open restores the lost 1000 stake and closes the
		// popup.
		rullrec.inapp_success = true;
		Engine.Run(0.1f);
		Assert.Equal("1000", Text("gemble_value"));
		Assert.False(replay.activeSelf);
		replay.SetActive(true);
		Click("replay_cancel");
		Assert.False(Shown("replay_manager") || Shown("gemblemanager"));
		Assert.True(Shown("slot_icon_manager"));
		NoScriptThrew();
	}

	[Fact]
	public void ShopAsksBillingForEachProductAndOpensItsPopups()
	{
		Profile(5000);
		Enter("Lobby");
		Click("charge_buy");
		Assert.False(Shown("slot_icon_manager"));
		// Each of the four buttons asks billing for its own product. Unpaid, none changes the
		// coins.
		foreach (string b in new[] { "buycoin_button", "sale_button", "bigsale_button", "fullsale_button" }) Click(b);
		foreach (string sku in new[] { "newyork_1", "newyork_sale", "newyork_bigsale", "newyork_fullsale" }) Asked(sku);
		Engine.Run(0.1f);
		Assert.Equal(5000f, Stored);
		Click("buycoin_bg");
		Click("buy_game");
		Assert.True(Shown("sale_manager"));
		Click("sale_bg");
		Click("vip_icon");
		Click("vip_join");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.dalvito.viphawaii", log.ToString());
		Assert.False(Shown("vip_manager") || Shown("sale_manager") || Shown("buycoin_manager"));
		Assert.True(Shown("slot_icon_manager"));
		Click("charge_buy");
		// The free coin entry leads to the CandySpin machine.
		Click("freecoin");
		Assert.Equal("CandySpin", Application.loadedLevelName);
		NoScriptThrew();
	}

	[Fact]
	public void FullSalePurchaseGivesTenMillionAndLevelTwenty()
	{
		Profile(5000);
		Enter("Lobby");
		Click("charge_buy");
		// A purchase reported while the shop is open pays the full sale: 5000 + 10,000,000 coins,
		// level 20 and its experience threshold.
		rullrec.inapp_success = true;
		Engine.Run(0.1f);
		Assert.False(rullrec.inapp_success);
		Assert.Equal(10005000f, Stored);
		Assert.Equal(20, PlayerPrefs.GetInt("Level"));
		Assert.Equal(6400000f, PlayerPrefs.GetFloat("ExperienceToLevel"));
		Assert.Equal("0", Text("lobby_state"));
		Assert.Equal("20", Text("Level"));
		Assert.Equal(Coins(10005000), Text("cointext"));
		NoScriptThrew();
	}

	[Theory]
	[InlineData("gacha_cancel")]
	[InlineData("gacha_box2")]
	[InlineData("gacha_inapp_cancel")]
	public void CoinGachaShowsTheOfferAfterTwoSecondsAndClosesFromIt(string close)
	{
		Profile(5000);
		Enter("Lobby");
		Click("CoinGacha");
		// At 1.5 s the gacha animation still runs, and by 2.2 s the offer has replaced it. Each of
		// the three closers returns to the icons without paying.
		Engine.Run(1.5f);
		Assert.True(Shown("gacha_coin_manager"));
		Assert.False(Shown("slot_icon_manager") || Shown("gacha_reward"));
		Engine.Run(0.7f);
		Assert.False(Shown("gacha_coin_manager"));
		Assert.True(Shown("gacha_reward"));
		Click(close);
		Assert.False(Shown("gacha_popup"));
		Assert.True(Shown("slot_icon_manager"));
		Assert.Equal(5000f, Stored);
		NoScriptThrew();
	}

	[Fact]
	public void GachaPurchaseGivesFiveMillion()
	{
		Profile(5000);
		Enter("Lobby");
		Click("CoinGacha");
		Engine.Run(2.2f);
		// A purchase once the offer shows adds 5,000,000 to the 5000 coins.
		rullrec.inapp_success = true;
		Engine.Run(0.1f);
		Assert.Equal(5005000f, Stored);
		Assert.Equal("5,000,000 $", Text("gacha_value"));
		Assert.False(Shown("gacha_popup"));
		Click("gacha_reward_ok");
		Assert.False(Shown("gacha_result"));
		Assert.True(Shown("slot_icon_manager"));
		NoScriptThrew();
	}

	[Fact]
	public void NoticeOpensTheStoreAndItsOkOpensTheBet()
	{
		// FunCheck 0 with a level over one is the case that shows the notice, unlike the two cases
		// above.
		Profile(5000, 2);
		PlayerPrefs.SetInt("FunCheck", 0);
		Enter("Lobby");
		Assert.False(Shown("slot_icon_manager"));
		Click("notice_popup");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.dalvito.newyork", log.ToString());
		Click("notice_ok");
		Assert.False(Shown("fun_manager"));
		Assert.Equal("1000", Text("bet_value"));
		NoScriptThrew();
	}

	[Fact]
	public void DallyTakesAPickOnlyAfterTwoSecondsAndOkPaysIt()
	{
		Engine.Load("Lobby");
		Engine.Run(0.3f);
		// A pick before two seconds is ignored, and DallyTime stays 0.
		Click("dally");
		Assert.False(Shown("reward_obj"));
		Assert.Equal(0, PlayerPrefs.GetInt("DallyTime"));
		Engine.Run(2);
		Assert.False(Shown("reward_type"));
		Assert.True(Shown("luckybox"));
		// The first accepted pick records today and fixes the reward. Later picks open the
		// remaining boxes without changing it, and ok pays 2000 and returns to the lobby.
		Click("dally");
		Assert.Equal(Today, PlayerPrefs.GetInt("DallyTime"));
		Assert.Equal("2000", Text("reward_value"));
		for (int i = 0; i < 3; i++) Click("dally");
		Assert.Equal("2000", Text("reward_value"));
		Assert.True(Shown("luckybox2") && Shown("luckybox3"));
		Click("ok");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(2000f, Stored);
		NoScriptThrew();
	}

	[Theory]
	[InlineData(7, "2000", "luckybox1")]
	[InlineData(3, "400", "luckybox3")]
	[InlineData(0, "200", "luckybox2")]
	public void DallyPickOpensTheBoxOfItsReward(int seed, string reward, string box)
	{
		// The seed decides the reward, and the box holding it is the one that ends up hidden.
		UnityEngine.Random.seed = seed;
		Engine.Load("Lobby");
		Engine.Run(2.4f);
		Click("dally");
		Assert.Equal(reward, Text("reward_value"));
		Assert.False(Shown(box));
		NoScriptThrew();
	}

	[Theory]
	[InlineData("cancel", false, "Lobby", 0)]
	[InlineData("inapp_ok", false, "Dally", 0)]
	[InlineData("inapp_ok", true, "Lobby", 2000)]
	public void DallyCancelAndPurchaseButtons(string button, bool paid, string scene, float coins)
	{
		Engine.Load("Lobby");
		Engine.Run(2.4f);
		Click("dally");
		Click(button);
		// The flag is set after the button, then one run acts on it. Cancel and a paid purchase
		// leave Dally, and only the paid one brings the 2000 reward; unpaid stays in Dally.
		rullrec.inapp_success = paid;
		Engine.Run(0.1f);
		if (button == "inapp_ok") Asked("newyork_daily");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(coins, Stored);
		NoScriptThrew();
	}
}
