/*
 * Builds the lobby scene. The local helpers Charge, Bonus, Gacha and Bet each attach one script
 * type with its shared fields, so the buttons of a popup differ only in which panels they name.
 * Popup roots start hidden at z -1 to -5, with their buttons nearer the camera than their
 * backgrounds. The Lobby script at the end gets the top-bar texts, every panel and a user-data
 * template that is kept out of the scene.
 */
using UnityEngine;
using static Build;

// The lobby: slot icons drawn by Lobby.OnGUI, its buttons and every popup its scripts switch on (z: popups in front).
public static class LobbyScene
{
	public static void Load()
	{
		AudioSource audio = MainCamera(0, 0, 5).GetComponent<AudioSource>();
		AudioClip click = Sound("button_click");
		TextMesh lobbyState = Text("lobby_state", null, 6, -4.6f, 0, "0"), bonusTime = Text("BonusTime1", null, 6, 3.4f, 0, "0");
		TextMesh coins = Text("cointext", null, 3, 4.7f, 0, "0"), level = Text("leveltext", null, -5.5f, 4.7f, 0, "0"), candy = Text("candy_text", null, 0, 4.7f, 0, "0");
		SpriteRenderer exp = Picture("expbar", null, -3.5f, 4.7f, 0, 0.01f, 0.3f).GetComponent<SpriteRenderer>();

		GameObject main = Obj("slot_icon_manager", null, 0, 0);
		// main is the parent of the lobby's own buttons, and the scripts below are given it as
		// close_manager, active_manager or slot_icon.
		GameObject shopButton = Button("charge_buy", main, 5, 3.6f, 0), special = Button("SpecialBonus", main, -5, -3.8f, 0);
		GameObject gachaButton = Button("CoinGacha", main, -2.5f, -3.8f, 0), gift = Button("GiftBonus", main, 0, -3.8f, 0);

		GameObject shop = Hidden(Obj("buycoin_manager", null, 0, 0, -1));
		// popup ?? shop lets most calls leave out the popup; without one, a button is tied to the
		// coin shop.
		void Charge(GameObject b, GameObject close, GameObject popup = null) { Add<charge_buy>(b, c => { c.buycoin_manager = popup ?? shop; c.close_manager = close; c.LobbyState = lobbyState; }); }
		Charge(shopButton, main);
		// The open panel's background carries its own 13.4 by 10 collider and a charge_buy as
		// well.
		Charge(Button("buycoin_bg", shop, 0, 0, -1, 13.4f, 10), main);
		Text("buycoin_text", shop, 3, 3.2f, -3, "0");
		string[] buys = { "buycoin_button", "sale_button", "bigsale_button", "fullsale_button" };
		// The buy buttons step down by 1.2: y is 2.2, 1.0, -0.2 and -1.4 for the four names in
		// order.
		for (int i = 0; i < buys.Length; i++) Charge(Button(buys[i], shop, 3, 2.2f - 1.2f * i, -3, 2.4f, 0.8f), main);
		// Unlike the other buttons, freecoin passes the shop itself as close_manager.
		Charge(Button("freecoin", shop, 3, -2.8f, -3, 2.4f, 0.8f), shop);
		GameObject vip = Hidden(Obj("vip_manager", null, 0, 0, -1)), sale = Hidden(Obj("sale_manager", null, 0, 0, -1));
		// The vip and sale buttons reuse the same charge_buy setup, each with its own panel as
		// buycoin_manager.
		Charge(Button("vip_icon", main, 5, 2.4f, 0), main, vip);
		Charge(Button("vip_bg", vip, 0, 0, -1, 13.4f, 10), main, vip);
		Charge(Button("vip_join", vip, 0, -2, -3, 2.4f, 0.8f), main, vip);
		Charge(Button("buy_game", main, 5, 1.2f, 0), main, sale);
		Charge(Button("sale_bg", sale, 0, 0, -1, 13.4f, 10), main, sale);

		GameObject roulette = Hidden(Obj("rullrec_manager", null, 0, 0, -1));
		// Every bonus_ok shares bonusTime, main, the shop, the click sound and the audio source;
		// only the panel and the prize text vary between calls.
		void Bonus(GameObject b, GameObject reward, TextMesh prize)
		{
			Add<bonus_ok>(b, c => { c.bonus_time = bonusTime; c.reward_manager = reward; c.slot_icon = main; c.Button_click = click; c.Audio = audio; c.special_bonus = prize; c.buy_manager = shop; });
		}
		// The background passes no prize text.
		Bonus(Button("rullrec_bg", roulette, 0, 0, -1, 13.4f, 10), roulette, null);
		// The reward panel is a child of the roulette, so it is active in the hierarchy only while
		// the roulette is.
		GameObject reward = Hidden(Obj("rullrec_reward", roulette, 3, -2.8f, -3));
		TextMesh prize = Text("special_bonus", reward, 3, -2.2f, -3, "0");
		Bonus(Button("s_ok", reward, 3, -3.4f, -3), reward, prize);
		GameObject offer = Hidden(Obj("double_manager", roulette, -3, 2.6f, -3));
		Add<doublechance>(Button("doublechance", offer, -3, 2.6f, -3, 2.4f, 1), d => d.double_manager = offer);
		// rullrec gets the reward panel, the double-chance offer and the same prize text that
		// s_ok's bonus_ok holds.
		Add<rullrec>(Button("rullrec", roulette, 3, 0.8f, -2, 3, 3), r => { r.reward_manager = reward; r.double_manager = offer; r.special_bonus = prize; });

		// The hourly bonus sits in the roulette's panel, which "SpecialBonus" reopens.
		GameObject collect = Button("bonus_collect", roulette, -3, -1.5f, -3);
		TextMesh countdown = Text("bonus_coin", roulette, -3, -0.5f, -3, "");
		// bonus_collect and SpecialBonus both get a bonus_ok with the roulette as panel and no
		// prize text.
		Bonus(collect, roulette, null);
		Bonus(special, roulette, null);

		// result is a scene root, not a child of gacha_popup, so hiding the popup does not hide
		// it.
		GameObject gachaPopup = Hidden(Obj("gacha_popup", null, 0, 0, -1)), result = Hidden(Obj("gacha_result", null, 2, 0, -3));
		GameObject coinAnimation = Picture("gacha_coin_manager", gachaPopup, 2, 0.5f, -3, 2, 2), gachaReward = Hidden(Obj("gacha_reward", gachaPopup, 2, 0, -3));
		TextMesh gachaValue = Text("gacha_value", result, 2, 1, -3, "0");
		// Every gacha script shares main, the coin animation and the value text; popup and next
		// choose the panel pair for each button.
		void Gacha(GameObject b, GameObject popup, GameObject next)
		{
			Add<gacha>(b, g => { g.gacha_popup = popup; g.active_manager = main; g.reward_manager = next; g.gacha_coin_manager = coinAnimation; g.reward_value = gachaValue; });
		}
		Gacha(gachaButton, gachaPopup, gachaReward);
		Gacha(coinAnimation, gachaPopup, gachaReward);
		Gacha(Button("gacha_cancel", gachaPopup, 5.5f, -3.8f, -3), gachaPopup, gachaReward);
		// For i = 1 to 3 the boxes sit at x -0.4, 2.0 and 4.4.
		for (int i = 1; i <= 3; i++) Gacha(Button("gacha_box" + i, gachaReward, 2.4f * i - 2.8f, -0.8f, -3), gachaPopup, gachaReward);
		Text("gacha_offer", gachaReward, 2, 1, -3, "5,000,000 $");
		// The two in-app buttons pass result as next, where the others pass gachaReward.
		Gacha(Button("gacha_inapp_ok", gachaReward, 1, -2.5f, -3), gachaPopup, result);
		Gacha(Button("gacha_inapp_cancel", gachaReward, 3.5f, -2.5f, -3), gachaPopup, result);
		// The result's own ok button passes result as both popup and next.
		Gacha(Button("gacha_reward_ok", result, 2, -2.5f, -3), result, result);

		GameObject notice = Hidden(Obj("fun_manager", null, 0, 0, -1)), betting = Hidden(Obj("betting_popup", null, 0, 0, -1));
		// The notice text sits on the panel root itself, so it shows whenever the panel is active.
		notice.AddComponent<TextMesh>().text = "Try your luck: bet up to 1000 coins";
		Button("notice_popup", notice, 2, 1.2f, -3, 4, 2).AddComponent<notice_popup>();
		TextMesh bet = Text("bet_value", betting, 2, 1, -3, "0");
		// Builds the hidden gamble panel at (2.5, 0, -3) with main as its slot icon. Its value
		// text comes back as stake, which every lobby_betting below is given.
		GameObject gamble = Build.Gamble(2.5f, 0, -3, main, audio, out TextMesh stake);
		// popup ?? betting means that a button given no popup is tied to the betting panel.
		void Bet(GameObject b, GameObject active, GameObject popup = null) { Add<lobby_betting>(b, l => { l.reward_value = bet; l.gemble_total_value = stake; l.gemble_popup = popup ?? betting; l.active_manager = active; }); }
		Bet(gift, main);
		Bet(Button("notice_ok", notice, 2, -2, -3), notice);
		Bet(Button("left_button", betting, 0.5f, -0.5f, -3), main);
		Bet(Button("right_button", betting, 3.5f, -0.5f, -3), main);
		// Only gemble_ok passes the gamble panel as active_manager; the other calls pass main or
		// the notice.
		Bet(Button("gemble_ok", betting, 1, -2.5f, -3), gamble);
		Bet(Button("cancel", betting, 3, -2.5f, -3), main);
		// At z -5, with buttons at -6, the replay panel sits nearer the camera than any other
		// panel here.
		GameObject replay = Hidden(Obj("replay_manager", null, 2.5f, 0, -5));
		Bet(Button("replay_ok", replay, 1.5f, -1, -6), main, replay);
		Bet(Button("replay_cancel", replay, 3.5f, -1, -6), main, replay);

		// Text returns the TextMesh, so .gameObject is what Hidden switches off.
		GameObject candyEvent = Hidden(Text("candy_event_manager", null, 0, 2, -3, "Candy event").gameObject);
		GameObject loading = Hidden(Text("loading", null, 0, 0, -3, "Loading...").gameObject);
		Add<Lobby>(Obj("Lobby", null, 0, 0), l =>
		{
			l.BonusTime1 = bonusTime;
			// Built on every load of the lobby but kept out of the scene; see UserDataPrefab.
			l.userData = UserDataPrefab();
			l.loading = loading;
			// DropSlots unlocks at level 2 and the others at 0; the coming-soon icon gets an empty
			// scene name.
			l.slotData = new[] { Slot("VegasSlots", "VegasSlots", 0), Slot("DropSlots", "DropSlots", 2), Slot("ComingSoonLogo", "", 0) };
			l.lockTexture = Image("lock", 40, 40);
			l.lockSize = new Vector2(40, 40);
			// The same 100 as the icon images that Slot makes.
			l.icon_width = l.icon_height = 100;
			l.cointext = coins;
			l.leveltext = level;
			// countdown serves both as the bonus text and, through its object, as bonus_coin.
			l.bonustext1 = countdown;
			l.expbar = exp;
			l.bonus_collect1 = collect;
			l.bonus_coin = countdown.gameObject;
			// One panel is given as both fun_manager and notice_manager.
			l.fun_manager = l.notice_manager = notice;
			l.slot_icon_manager = main;
			l.candy_event_manager = candyEvent;
			l.rullrec_manager = roulette;
			l.lobby_state = lobbyState;
			l.candy_text = candy;
		});
	}

	static LevelInfo Slot(string icon, string scene, int level)
	{
		return new LevelInfo { Icon = Image(icon, 100, 100), sceneName = scene, levelToUnlock = level };
	}

	// The player's profile that Lobby instantiates and keeps across scenes; not in the scene itself.
	static GameObject UserDataPrefab()
	{
		GameObject root = Obj("UserData", null, 0, 0);
		root.tag = "Player";
		root.AddComponent<AudioSource>();
		TextMesh coins = Text("Coins", root, 3, 4.1f, 0, "0"), level = Text("Level", root, -5.5f, 4.1f, 0, "0");
		TextMesh exp = Text("Experience", root, -3.5f, 3.6f, 0, "");
		// The exp bar starts 0.01 wide, like the lobby's own bar.
		SpriteRenderer bar = Picture("Exp Bar", root, -3.5f, 4.1f, 0, 0.01f, 0.3f).GetComponent<SpriteRenderer>();
		Text("LevelText", root, -6.3f, 4.1f, 0, "LV");
		Picture("Coin", root, 2.2f, 4.1f, 0, 0.4f, 0.4f);
		Add<UserData>(root, u =>
		{
			u.coinText = coins;
			u.levelText = level;
			u.expText = exp;
			u.expBar = bar;
			// A single sound entry, named coins, at volume 50.
			u.audioInfo = new[] { new AudioInfo { clipName = "coins", audioClip = Sound("coins"), audioVolume = 50 } };
		});
		// Prefab removes the root and all its children from Engine's object list, so the wake pass
		// that ends Engine.Load skips them. Engine.Instantiate later copies the tree and points
		// the clone's UserData fields at the clone's own texts and bar, not at these.
		Engine.Prefab(root);
		return root;
	}
}
