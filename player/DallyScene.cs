/*
 * Builds the daily-reward scene: a row of three reward texts above three box pictures on the same
 * columns, and a hidden popup whose three buttons share one dally_ok setup. It also builds the
 * large dally button, which is handed all of these objects.
 */
using UnityEngine;
using static Build;

// The daily reward: three lucky boxes behind the "dally" panel, then the reward popup.
public static class DallyScene
{
	public static void Load()
	{
		AudioSource audio = MainCamera(0, 0, 5).GetComponent<AudioSource>();
		AudioClip click = Sound("button_click");
		GameObject type = Obj("reward_type", null, 0, 3);
		Text("reward_title", type, 0, 3.8f, 0, "DAILY BONUS");
		TextMesh[] amounts = new TextMesh[3];
		// x = 3i - 3 gives -3, 0 and 3, the same columns as the boxes below.
		for (int i = 0; i < 3; i++) amounts[i] = Text("reward_text" + (i + 1), type, 3 * i - 3, 2.6f, 0, "");
		GameObject boxes = Obj("luckybox", null, 0, 0);
		GameObject[] box = new GameObject[3];
		// The boxes are pictures without colliders. The 10 by 3 dally collider behind them at z 1
		// spans their whole row.
		for (int i = 0; i < 3; i++) box[i] = Picture("luckybox" + (i + 1), boxes, 3 * i - 3, 0, 0, 2, 2);

		GameObject popup = Hidden(Obj("reward_obj", null, 0, 0, -2));
		Picture("reward_bg", popup, 0, 0, -2, 8, 6);
		TextMesh value = Text("reward_value", popup, 0, 1, -3, "0");
		string[] buttons = { "ok", "inapp_ok", "cancel" };
		// The buttons sit at x -2.4, 0 and 2.4; ok, inapp_ok and cancel get identical fields.
		for (int i = 0; i < 3; i++)
			Add<dally_ok>(Button(buttons[i], popup, 2.4f * i - 2.4f, -2.2f, -3, 2, 0.8f), d => { d.reward_value = value; d.reward_obj = popup; d.Button_click = click; d.Audio = audio; });

		Add<dally>(Button("dally", null, 0, 0, 1, 10, 3), d =>
		{
			d.reward_obj = popup;
			d.reward_type = type;
			d.luckybox = boxes;
			d.reward_value = value;
			d.reward_text1 = amounts[0];
			d.reward_text2 = amounts[1];
			d.reward_text3 = amounts[2];
			d.luckybox1 = box[0];
			d.luckybox2 = box[1];
			d.luckybox3 = box[2];
			d.Audio = audio;
			d.WINNER = Sound("winner");
		});
	}
}
