/*
 * Builds the CandySpin scene from the shared SlotParts set: a wheel picture carrying rullrec_game,
 * and a RullRecGame reel script on the camera that SlotParts made. Both scripts are handed the
 * same start text and temp state. The wheel's special_bonus is the same text as the reel's
 * win_text.
 */
using UnityEngine;
using static Build;

// CandySpin: RullRecGame's Spin starts the rullrec_game wheel, which pays LineCount times the prize it stops on.
public static class CandySpinScene
{
	public static void Load()
	{
		SlotParts s = new SlotParts(0, 0, 2, new[] { 2f, 0, -2f }, -6.5f, 6.5f);
		TextMesh start = Text("start_text", null, -7, -5.5f, 0, "0");
		// An empty hidden object, used only as RullRecGame's BonusGameManager.
		GameObject bonus = Hidden(Obj("BonusGameManager", null, 0, 0, -3));
		Add<rullrec_game>(Picture("rullrec_game", null, 0, -0.8f, 0, 5, 5), w =>
		{
			// This is the same TextMesh given to RullRecGame as win_text below, so one display
			// serves both scripts.
			w.special_bonus = s.Win;
			w.start_text = start;
			w.line_text = s.LineCount;
			w.temp_state = s.TempState;
			w.Effect = Sound("wheel");
			w.Reward = Sound("reward");
			w.Audio = s.Audio;
		});
		Add<RullRecGame>(s.Camera.gameObject, r =>
		{
			r.iconsPerReel = 8;
			r.iconsPerReelDifference = 3;
			r.iconSize = 1;
			r.spinSpeed = 60;
			r.reboundAmount = 1;
			r.reboundSpeed = 10;
			r.scatterSize = 3;
			r.maxBet = 10;
			r.scatterObject = s.Scatter;
			r.BonusGameManager = bonus;
			r.paytable_bg = s.PayTable;
			r.gemble = s.Gemble;
			r.gemble_manager = s.GembleManager;
			r.temp_state = s.TempState;
			r.Levelup = s.Levelup;
			r.payoutOrder = PayoutOrder.fromLeft;
			r.BonusWord = s.BonusWord;
			r.coinShower = s.Shower;
			r.specialAudio = s.Special;
			r.scatterCountObject = s.ScatterCount;
			r.win_text = s.Win;
			r.expbar = s.ExpBar;
			r.payTableImage = s.PayImage;
			r.popupImage = s.PopupImage;
			r.iconInfo = s.Icons;
			r.audioInfo = s.Sounds;
			r.linesInfo = s.Lines;
			r.buttonInfo = s.Buttons;
			r.displayInfo = s.Displays;
			r.start_text = start;
		});
	}
}
