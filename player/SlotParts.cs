/*
 * Builds the parts every slot machine scene shares around one centre point: a camera, the icon and
 * payline tables, the sounds, a row of control buttons, four top displays, the payline renderers
 * with their number boxes, and the gamble, level-up and pay table overlays. Static tables drive
 * the arrays, with each row of IconTable, SoundNames, Functions and Paylines becoming one entry of
 * Icons, Sounds, Buttons and Lines.lineInfo. Everything is made in the constructor and exposed
 * through readonly fields for the scene script to wire up. All positions are offsets from X and Y.
 */
using UnityEngine;
using static Build;

// The pieces every slot machine scene shares, laid out around its camera (orthographic size 6).
public class SlotParts
{
	/// <summary>
	/// One row per icon: its type, how often it appears, and the pay values copied into xTwo to
	/// xFive. Wild is the only row that pays for two, and Scatter and Bonus pay nothing through
	/// this table.
	/// </summary>
	static readonly (string Name, IconInfo.IconType Type, IconInfo.Frequency Often, float Two, float Three, float Four, float Five)[] IconTable =
	{
		("Cherry", IconInfo.IconType.Normal, IconInfo.Frequency.MostCommon, 0, 2, 10, 40),
		("Lemon", IconInfo.IconType.Normal, IconInfo.Frequency.MostCommon, 0, 3, 12, 50),
		("Bell", IconInfo.IconType.Normal, IconInfo.Frequency.Common, 0, 8, 25, 100),
		("Seven", IconInfo.IconType.Normal, IconInfo.Frequency.LessCommon, 0, 15, 60, 250),
		("Wild", IconInfo.IconType.Wild, IconInfo.Frequency.Rare, 1, 25, 100, 500),
		("Scatter", IconInfo.IconType.Scatter, IconInfo.Frequency.Rare, 0, 0, 0, 0),
		("Bonus", IconInfo.IconType.Bonus, IconInfo.Frequency.LessCommon, 0, 0, 0, 0),
	};
	/// <summary>
	/// One string per payline and one letter per reel, left to right, where T, M and B pick the
	/// top, middle or bottom row. For example, "TMBMT" dips to the bottom row on reel three and
	/// climbs back.
	/// </summary>
	static readonly string[] Paylines = { "MMMMM", "TTTTT", "BBBBB", "TMBMT", "BMTMB", "TTMBB", "BBMTT", "MTTTM", "MBBBM" };
	/// <summary>
	/// Each name serves both as the clip that Sound loads and as its clipName, kept in this order
	/// in Sounds.
	/// </summary>
	static readonly string[] SoundNames = { "spin", "reel_stop", "scatter", "bonus", "explode", "win", "bonus_pick", "bonus_end" };
	/// <summary>
	/// Order fixes placement, because button i sits at SlotX(i): Lobby is leftmost and Spin is the
	/// eighth.
	/// </summary>
	static readonly ButtonInfo.FunctionType[] Functions =
	{
		ButtonInfo.FunctionType.Lobby, ButtonInfo.FunctionType.PayTable, ButtonInfo.FunctionType.DecreaseLines, ButtonInfo.FunctionType.IncreaseLines,
		ButtonInfo.FunctionType.DecreaseBet, ButtonInfo.FunctionType.IncreaseBet, ButtonInfo.FunctionType.MaxBet, ButtonInfo.FunctionType.Spin,
	};

	/// <summary>
	/// ButtonY is 4.2 above the centre, the displays sit at 5.3 and the experience bar at 5.8, all
	/// within the half-height of 6 that the camera's orthographic size gives.
	/// </summary>
	public readonly float X, Y, ButtonY;
	public readonly Camera Camera;
	public readonly AudioSource Audio, Special;
	/// <summary>
	/// These arrays take their length from the tables above, so each table row gets exactly one
	/// entry filled by the constructor loops.
	/// </summary>
	public readonly IconInfo[] Icons = new IconInfo[IconTable.Length];
	public readonly AudioInfo[] Sounds = new AudioInfo[SoundNames.Length];
	public readonly ButtonInfo[] Buttons = new ButtonInfo[Functions.Length];
	public readonly DisplayInfo[] Displays = new DisplayInfo[4];
	public readonly LinesInfo Lines = new LinesInfo { lineBoxSize = new Vector2(30, 30), lineNumberSize = 16, lineWidth = 0.05f, lineShader = new Shader(), lineInfo = new LineInfo[Paylines.Length] };
	public readonly GameObject Gemble, GembleManager, Levelup, PayTable, Scatter, FreeSpin, BonusWord;
	public readonly TextMesh TempState, ScatterCount, LineCount, Win;
	public readonly SpriteRenderer ExpBar;
	public readonly ParticleSystem Shower;
	/// <summary>
	/// Field initializers run before the constructor body, so these images already exist when the
	/// body starts.
	/// </summary>
	public readonly Texture2D PayImage = Image("paytable", 800, 600), PopupImage = Image("popup", 400, 300);

	/// <summary>
	/// Column x for button k, 1.5 apart and starting 6.75 left of centre. k = 0 gives X − 6.75,
	/// Spin at k = 7 gives X + 3.75, and the gamble start button at k = 9 gives X + 6.75.
	/// </summary>
	public float SlotX(int k) { return X - 6.75f + 1.5f * k; }

	// rows: world y of the Top, Middle and Bottom icon rows; left, right: x of the line number boxes.
	public SlotParts(float x, float y, float iconSize, float[] rows, float left, float right)
	{
		X = x;
		Y = y;
		ButtonY = y + 4.2f;
		Camera = MainCamera(x, y, 6);
		// Audio comes from the camera just made, and the gamble and level-up parts below are
		// handed this same source.
		Audio = Camera.GetComponent<AudioSource>();
		for (int i = 0; i < IconTable.Length; i++)
		{
			var c = IconTable[i];
			Icons[i] = new IconInfo { Name = c.Name, sprite = new Sprite(iconSize, iconSize) { name = c.Name }, animatedFramesPerSecond = 0.1f, iconType = c.Type, frequency = c.Often, xTwo = c.Two, xThree = c.Three, xFour = c.Four, xFive = c.Five };
		}
		for (int i = 0; i < SoundNames.Length; i++) Sounds[i] = new AudioInfo { clipName = SoundNames[i], audioClip = Sound(SoundNames[i]), audioVolume = 50 };
		for (int i = 0; i < Functions.Length; i++) Buttons[i] = new ButtonInfo { functionType = Functions[i], sprite = Button(Functions[i].ToString(), null, SlotX(i), ButtonY, 0) };
		for (int i = 0; i < 4; i++)
		{
			DisplayInfo.FunctionType f = (DisplayInfo.FunctionType)i;
			// Display i is the FunctionType whose value is i. Its text starts empty, and the four
			// displays stand across the top at x − 6, − 2, + 2 and + 6.
			Displays[i] = new DisplayInfo { functionType = f, textObject = Text(f.ToString(), null, x - 6 + 4 * i, y + 5.3f, 0, "") };
		}
		// LineCount and Win take the first and fourth displays by index, so the order of
		// DisplayInfo.FunctionType decides which texts these are.
		LineCount = Displays[0].textObject;
		Win = Displays[3].textObject;

		Lines.lineBlock = Image("lineBlock", 30, 30);
		for (int i = 0; i < Paylines.Length; i++)
		{
			string p = Paylines[i];
			// Each payline is a hidden parent with its own LineRenderer, plus five child segments,
			// one per reel, each with another LineRenderer.
			GameObject line = Hidden(Obj("Line " + (i + 1), null, x, y));
			line.AddComponent<LineRenderer>();
			for (int k = 0; k < 5; k++) Obj("Segment " + k, line, x, y).AddComponent<LineRenderer>();
			// Maps a row letter to its index in "TMB" (0, 1 or 2), cast to the slot enum; any
			// other letter would give −1.
			LineNumbersInfo.slot Row(int k) { return (LineNumbersInfo.slot)"TMB".IndexOf(p[k]); }
			Lines.lineInfo[i] = new LineInfo
			{
				LineNumbers = new LineNumbersInfo { firstReel = Row(0), secondReel = Row(1), thirdReel = Row(2), forthReel = Row(3), fifthReel = Row(4) },
				lineBoxPosition = i < 5 ? new Vector3(left, rows[1] + (2 - i) * 0.9f, 0) : new Vector3(right, rows[1] + (6.5f - i) * 0.9f, 0),
				lineParent = line,
				thisColor = new Color(i % 3 / 2f, (i + 1) % 4 / 3f, (i + 2) % 5 / 4f),
			};
		}

		ExpBar = Picture("expbar", null, x - 4, y + 5.8f, 0, 0.01f, 0.3f).GetComponent<SpriteRenderer>();
		TempState = Text("temp_state", null, x + 7, y - 5.5f, 0, "0");
		Scatter = Hidden(Obj("scatter", null, x + 6, y + 3.2f));
		// The count text is a child of the hidden Scatter object at the same point, so showing or
		// hiding Scatter carries the count with it.
		ScatterCount = Text("scatter_count", Scatter, x + 6, y + 3.2f, 0, "0");
		FreeSpin = Hidden(Text("FreeSpin", null, x + 6, y + 2.6f, 0, "FREE SPINS").gameObject);
		BonusWord = Hidden(Text("BonusWord", null, x, y, -3, "BONUS").gameObject);
		BonusWord.AddComponent<Animation>();
		Shower = Obj("coinShower", null, x, y + 6).AddComponent<ParticleSystem>();
		Special = Obj("specialAudio", null, x, y).AddComponent<AudioSource>();

		// Gamble builds the gamble overlay and returns its stake text through stake. gemble_start
		// is then given the overlay, the Win display and that stake text, so this call must come
		// first.
		GembleManager = Build.Gamble(x, y, -3, null, Audio, out TextMesh stake);
		Gemble = Hidden(Button("gemble_start", null, SlotX(9), ButtonY, 0));
		Add<gemble_start>(Gemble, g => { g.gemble = GembleManager; g.win_value = Win; g.gemble_value = stake; });

		// One fanfare clip is shared by the level-up panel and its OK button, both playing through
		// the camera's AudioSource. The reward text and the OK button are children of Levelup, and
		// the button holds Levelup as obj.
		AudioClip fanfare = Sound("levelup");
		Levelup = Hidden(Picture("levelup", null, x, y, -3, 6, 4));
		Add<levelup>(Levelup, l => { l.BGM = fanfare; l.Audio = Audio; });
		TextMesh reward = Text("level_up_value", Levelup, x, y + 0.5f, -4, "0");
		Add<levelup_ok1>(Button("levelup_ok1", Levelup, x, y - 1.2f, -4), l => { l.obj = Levelup; l.level_up_value = reward; l.BGM = fanfare; l.Audio = Audio; });

		// The pay table is a hidden 16 × 12 button at z −7, in front of the other parts at 0 to
		// −4. Its paytable component reacts to presses on it.
		PayTable = Hidden(Button("paytable", null, x, y, -7, 16, 12));
		PayTable.AddComponent<paytable>();
	}
}
