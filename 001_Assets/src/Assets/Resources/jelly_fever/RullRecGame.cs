/*
 * Runs a five-reel slot machine scene in Unity. Mouse and touch input is raycast against button
 * sprites, and the hit button's method is called by name through SendMessage or Invoke. Spin takes
 * the stake from the player's UserData. After the reels stop, CalculatePayout scores each active
 * payline from the three-cells-per-reel faceIcons grid, and StopReel(4) totals the line wins,
 * queues scatter free spins, starts the bonus, credits coins and restarts icon animations. Update
 * finishes a round when a TextMesh flag reads "1", shows the gamble button while there is win
 * text, and runs free spins while no bonus or gamble manager is active. currentBet, lineCount,
 * totalPayout and scattersLeft are the state these methods share, and UpdateText refreshes every
 * display by calling "Update"+functionType methods by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity call Awake, Update and OnGUI in the editor as well as in play
/// mode.
/// </summary>
[Serializable]
[ExecuteInEditMode]

// What you can change to create a new slot game

public class RullRecGame : MonoBehaviour
{	
	// How many icons on screen per slot?
	[Range(3, 100)]
	public int iconsPerReel;

	// How many icons more will will have to spin per reel, gives you the ability to spin real long or real short
	[Range(3, 20)]
	public int iconsPerReelDifference;
	
	// How big is each icon going to be, width wise
	[Range(0, 5)]
	public float iconSize;
	
	// How fast can the reels spin?
	[Range(50, 200)]
	public float spinSpeed;
	
	// How far back, the reel will go when it's coming to a stop
	[Range(0, 5)]
	public int reboundAmount;
	
	// How fast it will come to a stop
	[Range(0, 50)]
	public int reboundSpeed;
	
	[Range(0, 20)]
	public int scatterSize;
	/// <summary>
	/// Highest betAmounts index that IncreaseBet and DecreaseBet wrap around; betAmounts has 18
	/// entries, so 17 is the last valid index.
	/// </summary>
	[Range(3, 17)]
	public int maxBet;
	/// <summary>
	/// Per-line stake table indexed by currentBet; the total stake is lineCount *
	/// betAmounts[currentBet], e.g. 15 lines at index 2 (0.5) costs 7.5.
	/// </summary>
	public float[] betAmounts = new float[] { 0.1f, 0.25f, 0.5f, 1f, 2f, 5f, 10f, 15f, 20f, 25f, 50f, 100f, 150f, 200f, 250f, 300f, 500f, 1000f };
	
	/// <summary>
	/// Activated by EngageScatters while free spins remain and hidden when scattersLeft reaches 0;
	/// StopReel will not start a bonus while it is active.
	/// </summary>
	public GameObject scatterObject;
	/// <summary>
	/// While either this or gemble_manager is active, Update sets inBonusGame, which blocks clicks,
	/// bet changes and free spins.
	/// </summary>
	public GameObject BonusGameManager;

	public GameObject paytable_bg;
	public GameObject gemble;
	public GameObject gemble_manager;
	/// <summary>
	/// Round-finished flag: when its text is "1", Update refreshes coins, resets it to "0",
	/// re-enables the buttons and reads win_text into totalPayout.
	/// </summary>
	public TextMesh temp_state;
	/// <summary>
	/// BonusFade activates entries 0 to 6, so at least seven entries must be assigned.
	/// </summary>
	public GameObject[] BonusLuckyBox;
	public GameObject Levelup;

	/* Idle! */
	[HideInInspector]
	public int tempBonusState;
	
	// Depending on how many scatters you land it holds it here
	[HideInInspector]
	public int tempScatter;

	// Hold tanks to the above class
	[HideInInspector]
	public ReelInfo[] reelInfo;
	/// <summary>
	/// Chooses whether lines are scored from the first reel rightward or from the fifth reel
	/// leftward; StopReel uses it again to map winning cells back to reels.
	/// </summary>
	public PayoutOrder payoutOrder;
	
	public GameObject BonusWord;
	/// <summary>
	/// Its emission is switched on while win effects run and fluxCoins has not yet caught up with
	/// coins.
	/// </summary>
	public ParticleSystem coinShower;
	public AudioSource specialAudio;
	
	/// <summary>
	/// Rewritten only when its text differs from scattersLeft, so the text mesh is not updated
	/// every frame.
	/// </summary>
	public TextMesh scatterCountObject;
	public TextMesh win_text;

	/// <summary>
	/// Each frame its x-scale is set to half the x-scale of the "Exp Bar" object cached in exp.
	/// </summary>
	public SpriteRenderer expbar;
	SpriteRenderer exp;

	
	public Texture2D payTableImage;
	public Texture2D popupImage;
	
	// In case you want to make more paylines, be sure to update the linesInfo and the Y position of the paylines
	public IconInfo [] iconInfo;
	/// <summary>
	/// Indices read by this class: 1 reel stop, 2 scatter win, 3 bonus word, 6 bonus pick, 7 bonus
	/// end.
	/// </summary>
	public AudioInfo [] audioInfo;
	/// <summary>
	/// The number of lineInfo entries is the maximum line count; each entry's lineNumbers holds
	/// five indices into faceIcons, one per reel.
	/// </summary>
	public LinesInfo linesInfo;
	/// <summary>
	/// Each entry's functionType name is also the name of the method Click calls when its sprite is
	/// hit.
	/// </summary>
	public ButtonInfo[] buttonInfo;
	/// <summary>
	/// "Update" plus each entry's functionType names the method that fills its textObject, e.g.
	/// TotalBet calls UpdateTotalBet.
	/// </summary>
	public DisplayInfo[] displayInfo;
	public BonusInfo bonusInfo;

	// Holds the position of each payline (15 paylines and 15 colors)
	Vector3[] linePositions = new Vector3[15];
	
	// Do we need to display a line?
	[HideInInspector]
	public GameObject lines;
	
	// What data will be sent back to the user
	UserData userData;
	
	// Do we need to display winning effects? (they only show when the slots have spinned)
	bool displayWinningEffects;
	
	// Idle
	bool scatterSpinning;
	bool generatingLine;
	
	// Do we need to display a pay table?
	bool showPayTable;
	
	// Do we need to display a popup
	bool showPopUp;
	
	// Figure out when to stop the bonus
	bool inBonusGame;
	
	// Is the reels finished showing all the icons?
	bool iconsSet;

	// How the reel is spinning
	[HideInInspector]
	public bool spinning;

	// Here to check for how many icons the reel had in the last spin
	int prevIconCount;
	
	// How many scatters left?
	int scattersLeft;
	
	// How many bonus gold pieces won
	float bonusWinnings;
	
	// How many lines selected?
	int lineCount;
	
	// What icons are now active
	int [] prevFaceIcons;
	/// <summary>
	/// Icon IDs of the visible cells, laid out reel by reel: index reel*3 + row, with row 0 taken
	/// from the highest slotOrder index.
	/// </summary>
	int [] faceIcons;
	/// <summary>
	/// slotOrder indices that match faceIcons entry for entry.
	/// </summary>
	int [] faceSprites;
	
	// At what speed is the slots going
	float curSpinSpeed;

	// How long should the scatters show?
	float scatterTimer;
	
	// How long should the effects be running?
	float effectsTimer;
	
	// How much of a payout has been awarded
	float totalPayout;
	float targetPos;
	/// <summary>
	/// An index into betAmounts, not an amount.
	/// </summary>
	int currentBet;
	
	// How opaque should the screen be?
	float fadeValue = 1;
	
	// How many bonus items do we get to collect?
	int picks;

	// Is a touch currently being handled?
	bool touching;

	/// <summary>
	/// Spin writes "1" here when a paid or free spin starts.
	/// </summary>
	public TextMesh start_text;
	/// <summary>
	/// Caches UserData from the Player-tagged object, hides the level-up, gamble, bonus and scatter
	/// objects, selects every payline and fills the texts.
	/// </summary>
	public void Awake()
	{
		// With no Player-tagged object userData stays null, and Spin then does nothing.
		if(GameObject.FindWithTag("Player"))userData = GameObject.FindWithTag("Player").GetComponent<UserData>();

		Levelup.SetActive(false);
		gemble.SetActive(false);
		BonusGameManager.SetActive(false);
		scatterObject.SetActive(false);
		
		coinShower.enableEmission = false;
		lineCount = linesInfo.lineInfo.Length;
		UpdateText();
		// Lets the first StorePreviousFaceIcons call take over faceIcons.
		iconsSet = true;
		fadeValue = 1;
		// The "Exp Bar" lookup only runs when userData exists, so that object must be in the scene
		// for a signed-in player.
		if (userData != null) {
			exp = GameObject.Find("Exp Bar").GetComponent<SpriteRenderer>();
			Vector3 expScale = expbar.transform.localScale;
			expScale.x =exp.transform.localScale.x/2;
			expbar.transform.localScale = expScale;
			
		}
	}
	
	/// <summary>
	/// Requests fullscreen at the current screen size and asks UserData to refresh the coin
	/// balance.
	/// </summary>
	public void Start()
	{
		Debug.Log ("start vegas");
		Screen.SetResolution(Screen.width,  Screen.height, true);
		if(userData!=null)	userData.GetCoinUpdate();
	}
	
	public void OnMouseDown()
	{
		Debug.Log ("mouse down");
	}
	
	/// <summary>
	/// Runs every frame: it syncs the experience bar, derives inBonusGame, finishes rounds flagged
	/// through temp_state, handles input, toggles the gamble button and coin shower, and drives
	/// free spins.
	/// </summary>
	public void Update()
	{

		if (exp != null) {
			Vector3 expScale = expbar.transform.localScale;
			expScale.x =exp.transform.localScale.x/2;
			expbar.transform.localScale = expScale;
			
		}
		// Recomputed every frame from the two manager objects, so any value set elsewhere only
		// holds until the next Update.
		if(BonusGameManager.active==true||gemble_manager.active ==true)inBonusGame = true;
		else inBonusGame = false;

		if (userData != null) {
			if (userData.levelcheck() == true) Levelup.SetActive (true);
			if (temp_state.text == "1") {
				userData.GetCoinUpdate();
				temp_state.text = "0";
				this.LightenButtons ();
				spinning = false;
				displayWinningEffects = true;

				Debug.Log ("wins" + win_text.text);
				// totalPayout is taken from the displayed win so the gamble branch below can
				// remove exactly that amount.
				totalPayout = int.Parse(win_text.text);
			}
		}
		// Fires once per press; clicks are ignored while a bonus or gamble manager is active.
		if (Input.GetMouseButtonDown (0) && !inBonusGame) Click (Input.mousePosition);

		// The touching latch lets only a Began touch through when the latch is clear; it is
		// cleared only on a frame with three or four touches.
		if (Input.touchCount > 0 && !touching) if (Input.GetTouch (0).phase == TouchPhase.Began && touching == false) {
			touching = true;
			if (!inBonusGame) Click(Input.GetTouch(0).position);
		}

		if (Input.touchCount == 3 || Input.touchCount == 4) if (touching) touching = false;
		
 		// The gamble button is visible whenever win_text has any text.
 		if(win_text.text==string.Empty)gemble.SetActive(false);
 		else gemble.SetActive(true);
		
		if (displayWinningEffects)
		{
			if(userData.fluxCoins!=userData.coins && !coinShower.enableEmission)coinShower.enableEmission = true;
			if(userData.fluxCoins==userData.coins && coinShower.enableEmission==true)coinShower.enableEmission = false;
			effectsTimer += Time.deltaTime;
			// Once the gamble manager is active, the credited round win is taken back out of
			// coins, fluxCoins is synced, the balance is saved under "Coins" and the effects stop.
			if(gemble_manager.active==true)
			{
				displayWinningEffects = false;
				userData.coins-=totalPayout;
				userData.fluxCoins=userData.coins;
				PlayerPrefs.SetFloat("Coins", userData.coins);
				totalPayout = 0;
				coinShower.enableEmission = false;
				userData.UpdateUserInfo();
				Debug.Log("라인초기화");
			}
		}
		// While free spins are queued, the counter text is kept current and EngageScatters runs
		// every frame unless a bonus is active or pending from this spin.
		if (scattersLeft > 0)
		{
			if (scatterCountObject.text != scattersLeft.ToString())scatterCountObject.text = scattersLeft.ToString();
			if (!inBonusGame && tempBonusState == 0)EngageScatters();
		}
	}

	/// <summary>
	/// Started by StopReel for the three visible cells of each reel. When the cell's canAnimate is
	/// set, it shows each spriteAnimation frame and waits animatedFramesPerSecond seconds between
	/// frames, so that value acts as a delay (4 frames at 0.1 play for about 0.4 s). After the last
	/// frame it restores frame 0 and clears canAnimate, so it plays once. While spinning is true it
	/// skips the waits.
	/// </summary>
	public IEnumerator CheckForAnimatedIcons(int r, int s)
	{	
		
		SlotInfo info = reelInfo[r].slotOrder[s];
		if (info.canAnimate && iconInfo[info.ID].spriteAnimation.Length > 0)
		{
			for (int i = 0; i < iconInfo[info.ID].spriteAnimation.Length; i++)
			{
				if (iconInfo[info.ID].spriteAnimation[i] != null && info.sprite) info.sprite.GetComponent<SpriteRenderer>().sprite =  iconInfo[info.ID].spriteAnimation[i];
				if (!spinning)
				{
					yield return new WaitForSeconds(iconInfo[info.ID].animatedFramesPerSecond);
					if (!spinning && i == iconInfo[info.ID].spriteAnimation.Length - 1) 
					{
						info.sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[info.ID].spriteAnimation[0];
						info.canAnimate = false;
					}
				}
			}
		}
	}

	public void UpdateText()
	{
		// SendMessage needs a matching Update<functionType>(TextMesh) method on this GameObject
		// for every DisplayInfo entry.
		foreach (DisplayInfo displayTexts in displayInfo)SendMessage("Update" + displayTexts.functionType.ToString(), displayTexts.textObject);
	}

	public void UpdateLineCount(TextMesh text)
	{
		text.text =  lineCount.ToString(); 
	}

	public void UpdateBetAmount(TextMesh text)
	{
		currentBet = 0;
		text.text =  betAmounts[currentBet].ToString();
	}
	/// <summary>
	/// Loads the scene named "Lobby"; it runs when the Lobby button is hit.
	/// </summary>
	public void Lobby(){
		Debug.Log ("로비로 이동 ");
		Application.LoadLevel ("Lobby");
	}
	/// <summary>
	/// Only shows the pay table background; it has no spin or bonus checks.
	/// </summary>
	public void PayTable()
	{
		paytable_bg.SetActive (true);
		Debug.Log ("pay table call");
	}

	public void UpdateTotalWin(TextMesh text)
	{
		// A zero payout shows as blank text rather than "0".
		if (totalPayout == 0)text.text =string.Empty;
		else text.text =  totalPayout.ToString();
		
	}

	public void UpdateTotalBet(TextMesh text)
	{
		currentBet = 0;
		// With currentBet at 0, 15 lines give 15 * 0.1 = 1.5.
		float totalBet = lineCount * betAmounts[currentBet];
		text.text =  totalBet.ToString();
	}
	
	// Simply make the button darken if it's unusable
	public void DarkenButtons()
	{
		// Greys every button except PayTable, Lobby and Settings, which stay usable during a spin;
		// buttons that are already gray are left alone.
		foreach (ButtonInfo button in buttonInfo) if (button.functionType != ButtonInfo.FunctionType.PayTable && button.functionType != ButtonInfo.FunctionType.Lobby&& button.functionType != ButtonInfo.FunctionType.Settings &&  button.sprite != null && button.sprite.GetComponent<SpriteRenderer>().material.color != Color.gray) button.sprite.GetComponent<SpriteRenderer>().material.color = Color.gray;
	}
	
	// Make buttons lighten up if need be
	public void LightenButtons()
	{
		// Unlike DarkenButtons, this whitens every button, including the three exempt ones.
		foreach (ButtonInfo button in buttonInfo )if(button.sprite != null && button.sprite.GetComponent<SpriteRenderer>().material.color != Color.white) button.sprite.GetComponent<SpriteRenderer>().material.color = Color.white;

	}
	
	// User has clicked on a button
	public void Click(Vector3 position)
	{
		// Rays from this component's camera up to 100 units; each button whose sprite transform
		// was hit is handled.
		Ray ray = camera.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 100))
		{	
			// The else belongs to the Spin check, so every non-Spin button is Invoked by its
			// functionType name with zero delay. Spin gets the total stake and is ignored while
			// free spins are queued.
			foreach (ButtonInfo button in buttonInfo)if (button.sprite != null && hit.transform == button.sprite.transform) if (button.functionType == ButtonInfo.FunctionType.Spin) {
				if(scattersLeft==0)this.SendMessage(button.functionType.ToString(), (lineCount*betAmounts[currentBet]));
			}
			else this.Invoke(button.functionType.ToString(), 0);
		}
	}
	
	// If we're in a bonus game, track mouse clicks to know what has been clicked
	public void ClickBonus(Vector3 position)
	{
		// Only colliders tagged "Item" count. Each pick adds the item's value to bonusWinnings,
		// reveals the value, and hides the sprite and collider so it cannot be picked twice. It
		// then lowers picks and starts CheckPicks, which ends the bonus at zero.
		Ray ray = bonusInfo.bonusCamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 100))
		{
			if (hit.transform.tag == "Item")
			{
				if (audioInfo.Length > 6 && audioInfo[6].audioClip){bonusInfo.bonusCamera.audio.volume = audioInfo[6].audioVolume / 100;bonusInfo.bonusCamera.audio.PlayOneShot(audioInfo[6].audioClip);}
				bonusWinnings += hit.collider.GetComponent<BonusObjectValue>().Value;
				hit.collider.GetComponent<BonusObjectValue>().displayValue = true;
				hit.collider.GetComponent<SpriteRenderer>().enabled = false;
				hit.collider.enabled = false;
				picks--;
				bonusInfo.bonusAmountText.text = picks.ToString();
				StartCoroutine(CheckPicks());
			}
		}
	}
	
	
	public void MaxBet()
	{
		// Only while idle, it selects every payline again and refreshes the texts.
		if (!spinning && !inBonusGame && !scatterSpinning) 
		{
			maxBet = 0;
			lineCount = linesInfo.lineInfo.Length;
			currentBet =maxBet;
			UpdateText();
		}
	}
	
	// if you've started a spin
	public void Spin(float Deduction)
	{
		// Deduction is the stake from Click, or 0 from EngageScatters for free spins. Free spins
		// still add betAmounts[currentBet] * lineCount experience. When the balance is short,
		// nothing happens.
		if (!spinning && !inBonusGame && !scatterSpinning && userData != null)
		{
			if (Deduction <= userData.coins)
			{
				effectsTimer = 0;
				totalPayout = 0;
				displayWinningEffects = false;
				coinShower.enableEmission = false;
				DarkenButtons();
				UpdateText();
				// The new balance is saved under "Coins" at once, so the stake stays taken even if
				// the round never finishes.
				userData.coins -= Deduction;
				userData.fluxCoins = userData.coins;
				PlayerPrefs.SetFloat("Coins", userData.coins);
				userData.AddExperience(betAmounts[currentBet] * lineCount);
				spinning = true;
				start_text.text = "1";
				// Clearing win_text hides the gamble button on the next Update.
				win_text.text = string.Empty;
			}
		}
	}
	
	// When the slots are spinning,
	public void StorePreviousFaceIcons()
	{
		Array.Resize(ref prevFaceIcons, reelInfo.Length * 3);
		if (iconsSet) prevFaceIcons = faceIcons;
	}
	
	
	public void PopulateFaceIcons()
	{
		// Reel i reads its top three slotOrder entries starting at iconsPerReel +
		// i*iconsPerReelDifference - 1. With iconsPerReel 5 and difference 3, reel 0 reads indices
		// 4, 3, 2 and reel 2 reads 10, 9, 8.
		Array.Resize(ref faceIcons, reelInfo.Length * 3);
		Array.Resize(ref faceSprites, reelInfo.Length * 3);

		for (int i = 0; i < reelInfo.Length; i++)
		{
			int iconMoreCount = i * iconsPerReelDifference;
			faceIcons[i * 3] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 1].ID;
			faceSprites[i*3] = (iconsPerReel + iconMoreCount - 1);
			faceIcons[(i * 3) + 1] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 2].ID;
			faceSprites[(i*3)+1] = (iconsPerReel + iconMoreCount - 2);
			faceIcons[(i * 3) + 2] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 3].ID;
			faceSprites[(i*3)+2] = (iconsPerReel + iconMoreCount - 3);

		}
	}
	
	public void CalculatePayout()
	{
		// First clears every line's win state, so lines beyond lineCount keep winningValue 0 for
		// StopReel's total.
		tempBonusState = 0;
		foreach (LineInfo line in linesInfo.lineInfo)
		{
			line.lineParent.SetActive(false);
			line.winningValue = 0;
			line.winner = false;
		}
		
		
		int scatterCount = 0;
		for (int i = 0; i < faceIcons.Length; i ++)
		{
		
			// Scatters count over the whole grid, not per line: 3 give 3*1 = 3 free spins, 4 give
			// 4*2 = 8, and 5 give 5*3 = 15. Fewer than 3 leave tempScatter unchanged.
			if (iconInfo[faceIcons[i]].iconType == IconInfo.IconType.Scatter) scatterCount++;
			if (i == faceIcons.Length-1 && scatterCount >= 3)
			{
				
				int scatterMultiplier = scatterCount - 2;
				
				tempScatter = scatterCount * scatterMultiplier;
			}
		}
		
		// Only the first lineCount entries of lineInfo are scored.
		for (int l = 0; l < lineCount; l ++)
		{
			int bonusCount = 0;
			for (int i=0; i<5; i++)
			{
				if (iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Bonus) bonusCount++;
				// Three or more bonus symbols on one line mark it a winner and set tempBonusState
				// to their count; a later qualifying line overwrites an earlier one.
				if (i == 4 && bonusCount >= 3) 
				{
					tempBonusState = bonusCount;
					linesInfo.lineInfo[l].winner = true;
				}
			}
			
			PayoutInfo tempPayout = new PayoutInfo();
			
			if (payoutOrder == PayoutOrder.fromLeft)
			{
				// A non-wild first symbol sets the ID. A leading wild takes the first Normal
				// symbol to its right, and keeps its own ID when all five are wild or a Bonus or
				// Scatter comes first. Example: W W A A B gives ID A.
				if (iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [0]]].iconType != IconInfo.IconType.Wild) tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [0]];
				if(iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [0]]].iconType == IconInfo.IconType.Wild)
				{
					for(int i = 1; i < 5; i++)
					{
						if(iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Normal){ 
							tempPayout.ID =  faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]; 
							break;
						}
						else if(i<4 && iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Wild) {continue;}
						else if(i==4 && iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Wild) {tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [0]];break;}
						
						//bonus나 scatter인 경우 wild도 발동?
						else if(iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i]]].iconType == IconInfo.IconType.Bonus||
						        iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i]]].iconType == IconInfo.IconType.Scatter)
						{
							tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [0]];
							break;
						}
					}
				}
				
				// The first cell always counts, and the run stops before the first cell that
				// neither matches the ID nor is wild. For W W A A B with ID A, the run is 4.
				for (int i = 0; i < 5; i++)
				{
					tempPayout.amount += 1;
					
					//payout 약속에 벗어났을 경우 처리.
					if(payoutOrder == PayoutOrder.fromLeft && (i < 4)&& tempPayout.ID != faceIcons [linesInfo.lineInfo [l].lineNumbers [i+1]] &&
					   iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i+1]]].iconType!= IconInfo.IconType.Wild)//왼->오 방식의 i==4 의 경우도 고려
					{
						break;
					}
				}
			}
			
			// Mirrors the left-to-right rules, starting from the fifth reel and walking toward the
			// first.
			if (payoutOrder == PayoutOrder.fromRight)
			{
				if (iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [4]]].iconType != IconInfo.IconType.Wild) tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [4]];
				if(iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [4]]].iconType == IconInfo.IconType.Wild)
				{
					for(int i = 3; i > -1; i--)
					{
						if(iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Normal){ 
							tempPayout.ID =  faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]; 
							break;
						}
						else if(i>0 && iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Wild) {continue;}
						else if(i==0 && iconInfo [faceIcons [linesInfo.lineInfo [l].lineNumbers [i]]].iconType == IconInfo.IconType.Wild) {tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [4]];break;}
						
						//bonus나 scatter인 경우 wild도 발동?
						else if(iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i]]].iconType == IconInfo.IconType.Bonus||
						        iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i]]].iconType == IconInfo.IconType.Scatter)
						{
							tempPayout.ID = faceIcons [linesInfo.lineInfo [l].lineNumbers [4]];
							break;
						}
					}
				}
				for (int i = 4; i > -1; i--)
				{

					tempPayout.amount += 1;
					
					//payout 약속에 벗어났을 경우 처리.
					if((i > 0) && tempPayout.ID != faceIcons [linesInfo.lineInfo [l].lineNumbers [i-1]] &&
					   iconInfo[faceIcons[linesInfo.lineInfo[l].lineNumbers[i-1]]].iconType!= IconInfo.IconType.Wild)//오->왼 방식의 i==0 의 경우도 고려
					{
						break;
					}
				}
			}
			
			// A run of 2 pays only if xTwo is positive, and runs of 3 to 5 pay xThree, xFour or
			// xFive times the per-line bet. Only Normal or Wild IDs pay, so a run of 1 or a run of
			// bonus or scatter symbols pays nothing. Example: xThree 20 at a 0.5 bet pays 10.
			if (tempPayout.amount == 2 && iconInfo[tempPayout.ID].xTwo > 0)
				if (iconInfo[tempPayout.ID].iconType == IconInfo.IconType.Normal||iconInfo[tempPayout.ID].iconType==IconInfo.IconType.Wild) 
			{
				linesInfo.lineInfo[l].winningValue = iconInfo[tempPayout.ID].xTwo*betAmounts[currentBet];
				linesInfo.lineInfo[l].winner = true;
				linesInfo.lineInfo[l].winningIconIDs = new int[2];
				if (payoutOrder == PayoutOrder.fromLeft)
				{
					// winningIconIDs stores each reel's row value in scoring order; StopReel turns
					// these back into slotOrder indices.
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.firstReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
				}
				if (payoutOrder == PayoutOrder.fromRight)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.fifthReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
				}
				
			}
			
			if (tempPayout.amount == 3)
				if (iconInfo[tempPayout.ID].iconType == IconInfo.IconType.Normal||iconInfo[tempPayout.ID].iconType==IconInfo.IconType.Wild) 
			{
				linesInfo.lineInfo[l].winningValue = iconInfo[tempPayout.ID].xThree*betAmounts[currentBet];
				linesInfo.lineInfo[l].winner = true;
				linesInfo.lineInfo[l].winningIconIDs = new int[3];
				if (payoutOrder == PayoutOrder.fromLeft)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.firstReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
				}
				if (payoutOrder == PayoutOrder.fromRight)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.fifthReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
				}
				
			}
			if (tempPayout.amount == 4)
				if (iconInfo[tempPayout.ID].iconType == IconInfo.IconType.Normal||iconInfo[tempPayout.ID].iconType==IconInfo.IconType.Wild) 
			{
				
				linesInfo.lineInfo[l].winningValue = iconInfo[tempPayout.ID].xFour*betAmounts[currentBet];
				linesInfo.lineInfo[l].winner = true;
				linesInfo.lineInfo[l].winningIconIDs = new int[4];
				if (payoutOrder == PayoutOrder.fromLeft)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.firstReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
					linesInfo.lineInfo[l].winningIconIDs[3] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
				}
				if (payoutOrder == PayoutOrder.fromRight)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.fifthReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
					linesInfo.lineInfo[l].winningIconIDs[3] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
				}
				
			}
			if (tempPayout.amount == 5)
				if (iconInfo[tempPayout.ID].iconType == IconInfo.IconType.Normal||iconInfo[tempPayout.ID].iconType==IconInfo.IconType.Wild) 
			{
				linesInfo.lineInfo[l].winningValue = iconInfo[tempPayout.ID].xFive*betAmounts[currentBet];
				linesInfo.lineInfo[l].winner = true;
				linesInfo.lineInfo[l].winningIconIDs = new int[5];
				if (payoutOrder == PayoutOrder.fromLeft)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.firstReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
					linesInfo.lineInfo[l].winningIconIDs[3] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
					linesInfo.lineInfo[l].winningIconIDs[4] = (int)linesInfo.lineInfo[l].LineNumbers.fifthReel;
				}
				if (payoutOrder == PayoutOrder.fromRight)
				{
					linesInfo.lineInfo[l].winningIconIDs[0] = (int)linesInfo.lineInfo[l].LineNumbers.fifthReel;
					linesInfo.lineInfo[l].winningIconIDs[1] = (int)linesInfo.lineInfo[l].LineNumbers.forthReel;
					linesInfo.lineInfo[l].winningIconIDs[2] = (int)linesInfo.lineInfo[l].LineNumbers.thirdReel;
					linesInfo.lineInfo[l].winningIconIDs[3] = (int)linesInfo.lineInfo[l].LineNumbers.secondReel;
					linesInfo.lineInfo[l].winningIconIDs[4] = (int)linesInfo.lineInfo[l].LineNumbers.firstReel;
				}
				
			}
			
		}
		
	}
	
	// Ensures that a reel stops
	public void StopReel(int key)
	{
		// Called once per reel with that reel's index; only key 4 finishes the round, so the fifth
		// reel must stop last.
		reelInfo[key].spinning = false;
		
		if (audioInfo.Length > 1 && audioInfo[1].audioClip)reelInfo[key].reel.audio.PlayOneShot(audioInfo[1].audioClip);
		
		if (key == 4)
		{
			spinning = false;
			curSpinSpeed = 0;
			audio.Stop();
			
			float winnings = 0;
			
			
			// Sums winningValue over all lines and sets canAnimate on winning cells. Entry i is
			// reel i from the left, or reel 4-i from the right, and slotOrder.Length-1-row picks
			// the visible cell. Each list is then emptied.
			foreach (LineInfo line in linesInfo.lineInfo)
			{
				if (line.winningValue > 0) winnings += line.winningValue;
				
				if (line.winner)
				{	
					for(int i = 0; i < line.winningIconIDs.Length; i++)
					{
						
						if (payoutOrder == PayoutOrder.fromLeft)reelInfo[i].slotOrder[reelInfo[i].slotOrder.Length-1-line.winningIconIDs[i]].canAnimate = true;
						if (payoutOrder == PayoutOrder.fromRight) reelInfo[4-i].slotOrder[reelInfo[4-i].slotOrder.Length-1-line.winningIconIDs[i]].canAnimate = true;
					}
					line.winningIconIDs = new int[0];
				}
			}
			
			
			// Adds the scatter award to scattersLeft and sets a 2 s delay before the first free
			// spin; the scatter sound plays only if no bonus was also hit.
			if (tempScatter > 0) 
			{
				scatterTimer = 2;
				scattersLeft += tempScatter;
				tempScatter = 0;
				if (tempBonusState == 0 && specialAudio)
				{
					if (specialAudio.isPlaying)specialAudio.Stop();
					specialAudio.volume = audioInfo[2].audioVolume / 100;
					specialAudio.PlayOneShot(audioInfo[2].audioClip);
				}
			}
			
			// A bonus starts only when the scatter object is not showing; the number of bonus
			// symbols becomes the number of picks, e.g. 3 symbols give 3 picks.
			if (tempBonusState > 0 && !scatterObject.activeSelf) 
			{
				picks = tempBonusState;
				StartCoroutine(BonusFade());
			}
			
			if (winnings > 0)
			{
				// AddCoins also adds the amount to totalPayout, which UpdateTotalWin shows.
				AddCoins(winnings, true);
				displayWinningEffects = true;
			}
			
			// Buttons stay dark while free spins are still queued.
			if (scattersLeft == 0)LightenButtons();
			
			for (int r = 0; r < reelInfo.Length; r++)
			{
				// Three coroutines per reel, one per visible cell; each does nothing unless
				// CalculatePayout's winners set canAnimate.
				StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length-1));
				StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length-2));
				StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length-3));
			}
			UpdateText();
			
			
			
		}
	}
	
	// If there are scatters left on the screen, engage them!
	public void EngageScatters()
	{
		// Called every frame from Update while free spins remain. The timer only counts down while
		// idle and is held at 3 during a spin, so each later free spin starts 3 s after the
		// previous reels stop. At zero, Spin(0) runs and the count drops.
		if (!scatterObject.activeSelf)scatterObject.SetActive(true);
		if (!spinning && !inBonusGame)scatterTimer -= Time.deltaTime;
		if (spinning && scatterTimer != 3) scatterTimer = 3;
		if (scatterTimer < 0)
		{
			Spin(0);
			scatterTimer = 3;
			scattersLeft--;
			if (scattersLeft == 0)scatterObject.SetActive(false);
		}
		
	}
	
	// Show the bonus word and activate the bonus game
	public IEnumerator BonusFade()
	{
		// Update recomputes inBonusGame from the manager objects every frame, so this assignment
		// lasts only until the next Update during the 3.1 s wait.
		inBonusGame = true;
		BonusWord.SetActive (true);

		if (audio.isPlaying)audio.Stop();
		// The length check guards index 3.
		if (audioInfo.Length > 3) specialAudio.PlayOneShot(audioInfo[3].audioClip);
		bonusInfo.bonusText.animation.Play("ShowBonusWord");
		// Waits for the bonus word to show, then hides the word and opens the bonus manager with
		// all seven lucky boxes.
		yield return new WaitForSeconds (3.1F);
		BonusWord.SetActive (false);
		BonusGameManager.SetActive(true);
		BonusLuckyBox [0].SetActive (true);
		BonusLuckyBox [1].SetActive (true);
		BonusLuckyBox [2].SetActive (true);
		BonusLuckyBox [3].SetActive (true);
		BonusLuckyBox [4].SetActive (true);
		BonusLuckyBox [5].SetActive (true);
		BonusLuckyBox [6].SetActive (true);
	}
	
	// Shuffles the values of the array
	public void RandomArrangement(float[] values)
	{
		// Fisher-Yates shuffle in place. Random.Range with int arguments excludes its maximum, so
		// i+1 lets an element stay where it is. Arrays of length 0 or 1 are left unchanged.
		for (int i = values.Length-1; i > 0; i--)
		{
			int swapIndex = UnityEngine.Random.Range(0, i + 1);
			float temp = values[i];
			values[i] = values[swapIndex];
			values[swapIndex] = temp;
		}
	}
	
	public IEnumerator CheckPicks()
	{
		// Started after every pick; it ends the bonus 1 s after picks reaches 0 and returns at
		// once otherwise.
		if(picks==0)
		{
			yield return new WaitForSeconds(1);
			StartCoroutine(EndBonusGame());
		}
	}
	
	// End the bonus 
	public IEnumerator EndBonusGame()
	{
		// Hides every item and reveals all values for 2 s, then clears them and plays the end
		// animation and sound. After another second it credits bonusWinnings through AddCoins, and
		// one second later it restores the reels, about 4 s in all.
		picks = 0;
		
		// Clear away the remaining coins and play the appropriate animation
		bonusInfo.bonusInfoParent.SetActive(false);
		
		for (int i = 0; i < bonusInfo.bonusItemInfo.Length; i ++)
		{
			bonusInfo.bonusItemInfo[i].@object.collider.enabled = false;
			bonusInfo.bonusItemInfo[i].@object.GetComponent<BonusObjectValue>().displayValue = true;
			bonusInfo.bonusItemInfo[i].@object.renderer.enabled = false;
		}
		
		yield return new WaitForSeconds(2);
		
		for (int i = 0; i < bonusInfo.bonusItemInfo.Length; i ++)
		{
			bonusInfo.bonusItemInfo[i].valueOpacity = 0;
			bonusInfo.bonusItemInfo[i].@object.GetComponent<BonusObjectValue>().displayValue = false;
		}

		if (bonusInfo.bonusBackground.animation["BonusEnd"]) bonusInfo.bonusBackground.animation.Play("BonusEnd");
		if (audioInfo.Length > 7 && audioInfo[7].audioClip)
		{
			specialAudio.audio.volume = audioInfo[7].audioVolume / 100;
			specialAudio.audio.PlayOneShot(audioInfo[7].audioClip);
		}
		inBonusGame = false;
		
		yield return new WaitForSeconds(1);
		
		// bonusWinnings is cleared only after being credited, so ClickBonus picks made before this
		// point are all paid.
		fadeValue = 1f;
		
		AddCoins(bonusWinnings, true);

		displayWinningEffects = true;
		
		bonusWinnings = 0;
		UpdateText();
		yield return new WaitForSeconds(1);
		if (bonusInfo.bonusBackground.audio.isPlaying)bonusInfo.bonusBackground.audio.Stop();
		foreach (ReelInfo reels in reelInfo) reels.reel.SetActive(true);
		BonusWord.SetActive (false);
	}
	
	
	// Increases the lines
	public void IncreaseLines()
	{
		// Steps lineCount down by one and wraps from 1 to the full payline count; with 15 lines:
		// 2, 1, 15.
		if (!spinning && !inBonusGame && !scatterSpinning)
		{
			if (lineCount > 1)lineCount --;
			else lineCount = linesInfo.lineInfo.Length; 
			UpdateText();
		}
	}
	
	// Decreases the lines
	public void DecreaseLines()
	{
		// Steps lineCount up by one and wraps from the full payline count back to 1.
		if (!spinning && !inBonusGame && !scatterSpinning)
		{
			if (lineCount < linesInfo.lineInfo.Length)lineCount ++;
			else lineCount = 1;
			UpdateText();
		}
	}
	
	// Increase the bet amount
	public void IncreaseBet()
	{
		
		// Steps the currentBet index down and wraps from 0 to maxBet.
		if (!spinning && !inBonusGame && !scatterSpinning)
		{
			if (currentBet == 0)currentBet = maxBet;
			else currentBet -= 1;
			UpdateText();
		}
	}
	
	// Decresae the bet amount
	public void DecreaseBet()
	{
		
		// Steps the currentBet index up and wraps from maxBet back to 0.
		if (!spinning && !inBonusGame && !scatterSpinning)
		{	
			if (currentBet == maxBet)currentBet = 0;
			else currentBet += 1;
			UpdateText();
		}
	}
	
	// Create a payline
	public void CreateLine()
	{
		generatingLine = true;
	}
	
	// Add coins to the account
	public void AddCoins(float amount, bool increment)
	{
		// totalPayout grows even when no UserData exists; UserData also receives currentBet along
		// with the amount.
		if (userData)userData.AddCoins(amount, increment, currentBet);
		totalPayout += amount;
	}
	
	public void AddExperience(float amount)
	{
		// Experience is only recorded when a UserData component was found in Awake.
		if (userData)userData.AddExperience(amount);
	}

	public void OnGUI()
	{
	}
}
