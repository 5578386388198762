/*
 * Builds the VegasSlots scene on the shared SlotParts set. It adds two-frame icon animations, a
 * pair of auto-spin panels whose buttons get mirrored charge_buy setups, and a hidden lucky-box
 * bonus game. That game's boxes, amounts and texts go both to its result button and, through
 * BonusInfo, to the VegasSlots script on the camera.
 */
using UnityEngine;
using static Build;

// VegasSlots: reels spun by the script on the camera, auto-spin buttons and the lucky-box bonus game.
public static class VegasSlotsScene
{
	public static void Load()
	{
		SlotParts s = new SlotParts(-1, 2.2f, 2, new[] { 2f, 0, -2f }, -6.6f, 4.6f);
		// Each icon alternates between its own sprite and a 2 by 2 sprite named after the icon
		// with lit appended.
		foreach (IconInfo icon in s.Icons) icon.spriteAnimation = new[] { icon.sprite, new Sprite(2, 2) { name = icon.Name + " lit" } };
		float x = s.X, y = s.Y;
		// Only the start panel is visible at first; all three panels sit at the slot's x and y.
		GameObject auto = Hidden(Obj("auto_manager", null, x, y)), start = Obj("auto_start_manager", null, x, y), stop = Hidden(Obj("auto_stop_manager", null, x, y));
		Add<charge_buy>(Button("setting", start, s.SlotX(8), s.ButtonY, 0), c => { c.buycoin_manager = auto; c.close_manager = start; c.active_manager = stop; });
		// This mirrors the setting button, with the close and active panels swapped and the button
		// in the same place.
		Add<charge_buy>(Button("auto_stop", stop, s.SlotX(8), s.ButtonY, 0), c => { c.buycoin_manager = auto; c.close_manager = stop; c.active_manager = start; });

		GameObject bonus = Hidden(Obj("BonusGameManager", null, x, y, -3));
		GameObject back = Picture("bonus_bg", bonus, x, y, -3, 14, 9);
		back.AddComponent<Animation>();
		back.AddComponent<AudioSource>();
		GameObject info = Obj("bonus_info", bonus, x, y + 3, -4);
		TextMesh picks = Text("bonus_left", info, x, y + 3, -4, "3");
		// Box i gets amounts[i], and winningAmounts below is this same array, so index order ties
		// each box to its amount: LuckyBox1 at x - 4.5 holds 25 and LuckyBox7 at x + 4.5 holds
		// 500.
		float[] amounts = { 25, 50, 75, 100, 150, 250, 500 };
		GameObject[] boxes = new GameObject[amounts.Length];
		BonusItemInfo[] items = new BonusItemInfo[amounts.Length];
		for (int i = 0; i < boxes.Length; i++)
		{
			float value = amounts[i];
			boxes[i] = Button("LuckyBox" + (i + 1), bonus, x - 4.5f + 1.5f * i, y, -4, 1.2f, 1.2f);
			// Every box is tagged Item.
			boxes[i].tag = "Item";
			Add<BonusObjectValue>(boxes[i], b => b.Value = value);
			// @object is the field named object, escaped because object is a keyword.
			items[i] = new BonusItemInfo { @object = boxes[i] };
		}
		GameObject result = Hidden(Obj("bonus_result", bonus, x, y, -5));
		TextMesh won = Text("bonus_value", result, x, y + 1, -6, "0");
		// VegasSlots receives this same boxes array as BonusLuckyBox.
		Add<bonus_result_ok1>(Button("bonus_result_ok1", result, x, y - 2.5f, -6), r => { r.bonus_value = won; r.bonus_left = picks; r.BonusLuckyBox = boxes; });

		Add<VegasSlots>(s.Camera.gameObject, v =>
		{
			v.coinShower = s.Shower;
			v.specialAudio = s.Special;
			v.scatterObject = s.Scatter;
			v.BonusGameManager = bonus;
			v.paytable_bg = s.PayTable;
			v.gemble = s.Gemble;
			v.gemble_manager = s.GembleManager;
			v.auto_manager = auto;
			v.auto_start_manager = start;
			v.auto_stop_manager = stop;
			v.temp_state = s.TempState;
			v.BonusLuckyBox = boxes;
			v.Levelup = s.Levelup;
			v.BonusWord = s.BonusWord;
			v.FreeSpin = s.FreeSpin;
			v.scatterCountObject = s.ScatterCount;
			v.win_text = s.Win;
			v.payTableImage = s.PayImage;
			v.popupImage = s.PopupImage;
			v.payoutOrder = PayoutOrder.fromLeft;
			v.iconsPerReel = 8;
			v.iconsPerReelDifference = 3;
			v.iconSize = 1;
			v.spinSpeed = 60;
			v.reboundAmount = 1;
			v.reboundSpeed = 10;
			v.scatterSize = 3;
			v.maxBet = 10;
			v.iconInfo = s.Icons;
			v.audioInfo = s.Sounds;
			v.linesInfo = s.Lines;
			v.buttonInfo = s.Buttons;
			v.displayInfo = s.Displays;
			// BonusInfo bundles the bonus game: its background, which is also the only fade
			// object, the info group, the picks text, the camera from SlotParts, and the box items
			// with their amounts.
			v.bonusInfo = new BonusInfo
			{
				bonusText = s.BonusWord, bonusBackground = back, bonusInfoParent = info, bonusAmountText = picks, bonusCamera = s.Camera,
				bonusItemInfo = items, winningAmounts = amounts, fadeObjects = new[] { back.GetComponent<SpriteRenderer>() },
			};
			v.expbar = s.ExpBar;
		});
	}
}
