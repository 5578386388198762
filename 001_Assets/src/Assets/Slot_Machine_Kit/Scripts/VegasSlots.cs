/*
 * Runs a five-reel, three-row slot machine: it builds the reels and paylines, takes clicks and
 * touches, spins, pays out, and runs free spins, auto spins and a pick-a-box bonus round. Each
 * spin rebuilds the reel strips first and reads the outcome from the top three slots of each strip
 * into faceIcons. CalculatePayout then scores that outcome before any reel moves, and Update only
 * animates the reels toward their targets. StopReel fires as each reel lands, and the last one
 * pays the lines, starts any free spins or the bonus, and re-enables buttons. State is shared
 * through fields such as spinning, scattersLeft, picks and totalPayout, and the text of temp_state
 * is polled each frame as a signal.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode()]




public class VegasSlots : MonoBehaviour{
    public ParticleSystem coinShower;
    public AudioSource specialAudio;
    public GameObject scatterObject;
    public GameObject BonusGameManager;
    public GameObject paytable_bg;

    public GameObject gemble;
    public GameObject gemble_manager;

    public GameObject auto_manager;
    public GameObject auto_start_manager;
    public GameObject auto_stop_manager;
    /// <summary>
    /// Its text acts as a signal polled by Update: "1" makes it refresh coins from UserData and
    /// "10" relights buttons and clears spinning, and in both cases the text is set back to "0"
    /// afterwards.
    /// </summary>
    public TextMesh temp_state;

    public GameObject[] BonusLuckyBox;
    public GameObject Levelup;
    public GameObject BonusWord;
    public GameObject FreeSpin;

    public TextMesh scatterCountObject;
    public TextMesh win_text;
    public Texture2D payTableImage;
    public Texture2D popupImage;

    /// <summary>
    /// Indexed by currentBet, so each entry is the per-line bet. The 18 entries span indices 0 to
    /// 17, which matches the upper limit of maxBet's range.
    /// </summary>
    public float[] betAmounts = new float[] { 0.1f, 0.25f, 0.5f, 1f, 2f, 5f, 10f, 15f, 20f, 25f, 50f, 100f, 150f, 200f, 250f, 300f, 500f, 1000f};
    /// <summary>
    /// Chooses whether paylines are read from reel one rightward or from reel five leftward;
    /// CalculatePayout, StopReel and the line drawing all branch on it.
    /// </summary>
    public PayoutOrder payoutOrder;

    [Range(3, 100)] //how many different icons each reel should feature
    public int iconsPerReel;
    [Range(3, 20)] //difference between each next reel's icon amount, so more reels have more icons
    public int iconsPerReelDifference;
    [Range(0, 5)] //Size of each reel's icon
    public float iconSize;
    [Range(50, 200)] //Speed at which each icon reel spins
    public float spinSpeed;
    [Range(0, 5)] //Bounce back effect once a reel stops spinning
    public int reboundAmount; //reel rebounding works as the reel stops on it's target position. it will stop BEHIND the target as it rebounds back to it
    [Range(0, 50)] //The speed for the icon reel's rebound
    public int reboundSpeed;
    [Range(0, 20)] //The amount of spins a player earns when landing the amount of ICONID scatters in the target icons
    public int scatterSize;

    [Range(3, 17)] //Sets the max bet amounts
    public int maxBet;

    public IconInfo[] iconInfo; //List all the available icons here, make sure they're in the same order as their ICONID
    public AudioInfo[] audioInfo;
    public LinesInfo linesInfo;
    public ButtonInfo[] buttonInfo;
    public DisplayInfo[] displayInfo;
    public BonusInfo bonusInfo;

    /// <summary>
    /// Recreated on every GenerateNewReels call, so references to reel objects or slots do not
    /// survive a spin.
    /// </summary>
    [HideInInspector]public ReelInfo[] reelInfo;

    [HideInInspector]public GameObject lines; //The lines parent object, mostly used for cleanliness
    [HideInInspector]public int tempBonusState;
    [HideInInspector]public int tempScatter;
    [HideInInspector]public bool spinning; //Determines whether the slot machine is spinning or not
    UserData userData; //refrence to user data

    /// <summary>
    /// World points where drawn paylines cross each visible slot, indexed reel * 3 + row, with row
    /// 0 being the top slot of that reel.
    /// </summary>
    Vector3[] linePositions = new Vector3[15];

    bool displayWinningEffects;
    bool scatterSpinning;
    bool generatingLine;
    bool showPayTable;
    bool showPopUp;

    bool inBonusGame;
    bool iconsSet; //A check to see what to do when populating the icons

    int prevIconCount; //used when increasing or decreasing the amount of icons on a reel to check whether there has been an increase/decrease and to act accordingly
    int scattersLeft; //used to keep track of remaining scatter spins during bonus round

    float bonusWinnings;
    int lineCount;

    /// <summary>
    /// The face icons from before the latest rebuild, fed into the bottom three slots of the new
    /// strips so a spin starts from what was showing.
    /// </summary>
    int[] prevFaceIcons;
    /// <summary>
    /// Icon IDs by reel * 3 + row, with row 0 taken from the last slot of the strip, the one that
    /// lands on top. For example, index 7 is reel 2, middle row.
    /// </summary>
    int[] faceIcons; //Array holding all the currently facing side icons
    /// <summary>
    /// The slotOrder index behind each faceIcons entry, using the same reel * 3 + row layout.
    /// </summary>
    int[] faceSprites;

    float curSpinSpeed = 0; //The spin speed the reels use when spinning
    float scatterTimer; //The timer used between each scatter spin
    float effectsTimer; //The timer used for winning effects. Makes the sprites flash so the user knows which combination triggered the win and how many times
    float totalPayout; //How much the player won during this spin
    float targetPos; //spspin target position

    /// <summary>
    /// Index into betAmounts, not an amount: index 3 is a 1.0 bet per line.
    /// </summary>
    int currentBet = 3;
    float fadeValue = 1; //used for fading in and out UI elements maily bonus

    public SpriteRenderer expbar;
    SpriteRenderer exp;

    int temp_index; //used to check the scatter sprites index and match it with its corresponding charges

    int picks; //amount of boxes needed to be clicked in bonus round, every bonus winning id should overwrite this value
    /// <summary>
    /// Blocks further touch clicks once a touch has begun; Update clears it only while three or
    /// four touches are held.
    /// </summary>
    bool touching;
    /// <summary>
    /// Finds UserData on the object tagged Player; every coin, experience and spin path checks for
    /// it, so the machine can be laid out without it.
    /// </summary>
    void Awake () {
        if (GameObject.FindWithTag("Player"))
            userData = GameObject.FindWithTag("Player").GetComponent<UserData>();
        // These overlays start hidden and are only shown by the win, scatter, bonus and level-up
        // paths.
        Levelup.SetActive(false);
        gemble.SetActive(false);
        BonusGameManager.SetActive(false);
        BonusWord.SetActive(false);
        scatterObject.SetActive(false);
        coinShower.enableEmission = false;
        // The first build runs with iconsSet still false, so every slot is random. Placing each
        // reel at its target then shows the last three slots of the strip, which are exactly the
        // slots PopulateFaceIcons read into faceIcons.
        GenerateNewReels();
        for (int i = 0; i < reelInfo.Length; i++)
        {
            RepositionReel(i, reelInfo[i].targetPosition); //On strup, place the reels in their respective target positions
        }

        // Needs the reels placed first, because line points are taken from the current slot sprite
        // positions.
        GenerateLineInfo();
        // Starts with every payline active.
        lineCount = linesInfo.lineInfo.Length;
        UpdateText();
        // From now on, rebuilt strips reuse the previous face icons in their first three slots.
        iconsSet = true;
        fadeValue = 1;
        // The bar sprite is kept at half the horizontal scale of the object named Exp Bar; Update
        // repeats this every frame so the bar follows changes to that object.
        if (userData!=null){
            exp = GameObject.Find("Exp Bar").GetComponent<SpriteRenderer>();
            Vector3 expScale = expbar.transform.localScale;
            expScale.x = exp.transform.localScale.x / 2;
            expbar.transform.localScale = expScale;
        }
    }

    void Start() {
        Debug.Log("start vegas");
        // Re-applies the current window size in full-screen mode.
        Screen.SetResolution(Screen.width, Screen.height, true);
        if (userData!=null)
            userData.GetCoinUpdate();
    }

    /// <summary>
    /// Counts spins in PlayerPrefs and grants one Candy every fiftieth spin. A missing key reads as
    /// 0, so the first spin stores 1, and on the fiftieth call the stored value read is 49, which
    /// adds a Candy and resets the count to 0.
    /// </summary>
    public void SpinCount()
    {


        int i = PlayerPrefs.GetInt("SpinCount");
        PlayerPrefs.SetInt("SpinCount", i + 1);
        if (i >= 49)
        {
            int j = PlayerPrefs.GetInt("Candy");
            PlayerPrefs.SetInt("Candy", j + 1);
            PlayerPrefs.SetInt("SpinCount",0);
        }


    }
    void OnMouseDown()
    {
        Debug.Log("mouse down");

    }
    /// <summary>
    /// Runs every frame and does the machine's moment-to-moment work in order: bar sync, bonus
    /// state, input, fades, reel motion, win flashing, free spins, rebound and auto spin.
    /// </summary>
    void Update() {
        if (exp != null) {
            Vector3 expScale = expbar.transform.localScale;
            expScale.x = exp.transform.localScale.x / 2;
            expbar.transform.localScale = expScale;
        }
        // Recomputed every frame from the active state of these objects, so assignments to
        // inBonusGame elsewhere only hold until the next Update.
        if (BonusGameManager.active == true || gemble_manager.active == true || BonusWord.activeSelf)
            inBonusGame = true;
        else
            inBonusGame = false;
        if (userData != null) {
            if (userData.levelcheck() == true) {
                Levelup.SetActive(true);

            }
            // Refreshes the coin display when another component sets the text to "1", then resets
            // it so the refresh happens once.
            if (temp_state.text == "1")
            {
                userData.GetCoinUpdate();
                temp_state.text = "0";
            }
        }

        // Reacts to an iconsPerReel change, such as an inspector edit in edit mode;
        // UpdateIconsPerReel stores the new count, so this runs once per change.
        if (prevIconCount != iconsPerReel)
            GenerateNewReels();

        if (generatingLine)
            GenerateNewLine();


        // A mouse click goes to the machine buttons normally and to the bonus boxes while the
        // bonus is up, because the two use different cameras for raycasting.
        if (Input.GetMouseButtonDown(0) && !inBonusGame)
            Click(Input.mousePosition);
        else if (Input.GetMouseButtonDown(0))
            ClickBonus(Input.mousePosition);

        // Touch only reaches Click, never ClickBonus, and only on the frame a touch begins.
        if (Input.touchCount > 0 && !touching)
            if (Input.GetTouch(0).phase == TouchPhase.Began && !touching)
            {
                touching = true;
                if (!inBonusGame)
                    Click(Input.GetTouch(0).position);
            }

        if (Input.touchCount == 3 || Input.touchCount == 4) {
            if (touching) {
                touching = false;
            }
        }


        // Moves each fade object's alpha toward fadeValue by Time.deltaTime, so a full fade
        // between 0 and 1 takes about one second.
        for (int i = 0; i < bonusInfo.fadeObjects.Length; i++)
        {
            if (bonusInfo.fadeObjects[i].color.a != fadeValue)
            {
                Color tempColor = bonusInfo.fadeObjects[i].color;
                tempColor.a = Mathf.MoveTowards(bonusInfo.fadeObjects[i].color.a, fadeValue, Time.deltaTime);
                bonusInfo.fadeObjects[i].color = tempColor;
            }
        }

        // spinning is set true by Spin and set false by StopReel for the last reel.
        if (spinning)
        {
            //Using lerp to accelerate the spinning reels. The spinning stops once the speed reaches its value or the spin gets called to stop
            curSpinSpeed = Mathf.Lerp(curSpinSpeed, spinSpeed, Time.deltaTime);

            // All five reels move at the same speed at the same time. Reel i has iconsPerReel + i
            // * iconsPerReelDifference slots, so later reels travel further, land later, and stop
            // left to right.
            for (int i = 0; i < 5; i++)
            {
                if (reelInfo[i].spinning)
                {
                    Vector3 tempPos = reelInfo[i].reel.transform.position;
                    // Each reel moves down until it sits reboundAmount units below its target; the
                    // rebound loop further down lifts it back onto the target.
                    tempPos.y = Mathf.MoveTowards(reelInfo[i].reel.transform.position.y, reelInfo[i].targetPosition - reboundAmount, curSpinSpeed * Time.deltaTime);
                    reelInfo[i].reel.transform.position = tempPos;
                }
                // The exact equality works because MoveTowards returns the target itself once it
                // is within one step. The spinning check stops StopReel from firing twice for the
                // same reel.
                if (reelInfo[i].reel.transform.position.y == reelInfo[i].targetPosition - reboundAmount && reelInfo[i].spinning)
                {
                    StopReel(i); //As the reels rebounding reaches its rebounding target, stop the reel and start the next one

                }
            }
        }

        // The gamble button is shown only while the win text is not empty, which UpdateTotalWin
        // sets from totalPayout.
        if (win_text.text == string.Empty) gemble.SetActive(false);
        else gemble.SetActive(true);

        //does win

        if (displayWinningEffects) //The coin shower and winning line effects
        {
            // The coin shower runs while the displayed coins (fluxCoins) still differ from the
            // real balance and stops once they match.
            if (userData.fluxCoins != userData.coins && !coinShower.enableEmission)
                coinShower.enableEmission = true;
            if (userData.fluxCoins == userData.coins && coinShower.enableEmission == true)
                coinShower.enableEmission = false;

            // The timer runs a one-second cycle for winning lines: visible below 0.75 s, hidden
            // from there, and reset to 0 at 1 s.
            effectsTimer += Time.deltaTime;



            for (int i = 0; i < linesInfo.lineInfo.Length; i++)
            {
                if (linesInfo.lineInfo[i].winner == true) //Each line combination has a winner bool, if it's true, it's a winning combo
                {
                    if (effectsTimer < .75f && linesInfo.lineInfo[i].lineParent.activeSelf == false) //Turn the line on for .75 seconds and then off for .25 seconds to create the flashing effect
                        linesInfo.lineInfo[i].lineParent.SetActive(true);

                    if (effectsTimer > .75f)
                    {
                        if (linesInfo.lineInfo[i].lineParent.activeSelf)
                            linesInfo.lineInfo[i].lineParent.SetActive(false);

                        if (effectsTimer >= 1)
                            effectsTimer = 0;
                    }
                }
            }
            // Opening the gamble panel takes the whole totalPayout back off the balance, saves it,
            // and stops the win display.
            if (gemble_manager.active == true)
            {
                displayWinningEffects = false;
                userData.coins = userData.coins - totalPayout;
                userData.fluxCoins = userData.coins;
                PlayerPrefs.SetFloat("Coins", userData.coins);
                totalPayout = 0;
                coinShower.enableEmission = false;
                for (int i = 0; i < linesInfo.lineInfo.Length; i++)
                {
                    if (linesInfo.lineInfo[i].winner == true) //Each line combination has a winner bool, if it's true, it's a winning combo
                        linesInfo.lineInfo[i].lineParent.SetActive(false);
                }
                userData.UpdateUserInfo();
                Debug.Log("라인초기화");
            }
        }

        // While free spins remain, keeps the counter text in sync and lets EngageScatters time the
        // next spin. scatterSpinning blocks bet and line changes meanwhile.
        if (scattersLeft > 0) //If there are more than two scatters, activate the scatter spins
        {
            if (scatterCountObject.text != scattersLeft.ToString())
                scatterCountObject.text = scattersLeft.ToString();
            if (!inBonusGame)
                EngageScatters();

            scatterSpinning = true;
        }
        else
            scatterSpinning = false;

        // The rebound runs for stopped reels only. Lerp moves a reboundSpeed * deltaTime fraction
        // of the gap up toward the target. If reboundAmount is 0 the reel already sits on target
        // and nothing happens.
        for (int i = 0; i < reelInfo.Length; i++)
        {
            if (!reelInfo[i].spinning)
            {
                if (reelInfo[i].reel.transform.position.y < reelInfo[i].targetPosition)
                {
                    Vector3 tempPos = reelInfo[i].reel.transform.position;
                    tempPos.y = Mathf.Lerp(reelInfo[i].reel.transform.position.y, reelInfo[i].targetPosition, reboundSpeed * Time.deltaTime);
                    reelInfo[i].reel.transform.position = tempPos;
                }
            }
        }
        
        // Auto spin is considered on whenever auto_manager is active; AutoSpinning turns it off
        // itself when a free spin, bonus or gamble takes over.
        if (auto_manager != null && auto_manager.activeSelf == true)
            AutoSpinning(); //if scatted auto on, check for the number of scatters


        // The "10" signal resets the spin state from outside: buttons come back and spinning
        // clears, then the text is reset.
        if (temp_state.text == "10")
        {
            LightenButtons();
            spinning = false;
            temp_state.text = "0";
        }
    }

    /// <summary>
    /// Steps slot s of reel r through its icon's animation frames. Each frame is held for
    /// animatedFramesPerSecond seconds, which is used directly as the wait. After the last frame
    /// the slot returns to frame 0 and its canAnimate flag clears. It does nothing unless StopReel
    /// marked the slot as part of a winning line.
    /// </summary>
    public IEnumerator CheckForAnimatedIcons(int r, int s)
    {
        SlotInfo info = reelInfo[r].slotOrder[s];
        if (info.canAnimate && iconInfo[info.ID].spriteAnimation.Length > 0)
        {
            for (int i = 0; i < iconInfo[info.ID].spriteAnimation.Length; i++)
            {
                if (iconInfo[info.ID].spriteAnimation[i] != null && info.sprite)
                    info.sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[info.ID].spriteAnimation[i];

                if (!spinning)
                {
                    // Waits only while the reels are idle, so a new spin makes the remaining
                    // frames run through within the same frame.
                    yield return new WaitForSeconds(iconInfo[info.ID].animatedFramesPerSecond);
                }

                // The reset to frame 0 also requires idle reels, so a spin starting mid-animation
                // leaves canAnimate set.
                if (!spinning && i == iconInfo[info.ID].spriteAnimation.Length - 1)
                {
                    info.sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[info.ID].spriteAnimation[0];
                    info.canAnimate = false;
                }
            }
        }
    }

    /// <summary>
    /// Each DisplayInfo names a method by its function type: type X calls UpdateX on this
    /// GameObject with its TextMesh, for example UpdateLineCount or UpdateTotalBet. A type with no
    /// matching method makes SendMessage log an error.
    /// </summary>
    public void UpdateText() //Update the indivudual texts in the dashboard
    {
        for (int i = 0; i < displayInfo.Length; i++)
        {
            gameObject.SendMessage("Update" + displayInfo[i].functionType.ToString(), displayInfo[i].textObject);
        }
    }

    public void UpdateLineCount(TextMesh text)
    {
        text.text = lineCount.ToString();
    }

	/// <summary>
	/// Shows the per-line bet, not the total.
	/// </summary>
	public void UpdateBetAmount(TextMesh text)
	{
		text.text = betAmounts[currentBet].ToString();
	}

    public void Lobby()
    {
        Debug.Log("로비로 이동 ");
        Application.LoadLevel("Lobby");
    }
    public void PayTable()
    {

        paytable_bg.SetActive(true);

        Debug.Log("pay table call");
    }
    /// <summary>
    /// An empty string rather than 0 when nothing was won; this also hides the gamble button via
    /// Update's win_text check.
    /// </summary>
    public void UpdateTotalWin(TextMesh text)
    {
        //Generate logic for top text here

        if (totalPayout == 0)
            text.text = string.Empty;
        else
            text.text = totalPayout.ToString();
    }


    /// <summary>
    /// Total stake is lines times per-line bet, which is also the amount Click passes to Spin. For
    /// example, 10 lines at index 3 gives 10 * 1 = 10.
    /// </summary>
    public void UpdateTotalBet(TextMesh text)
    {
        //Generate logic for middle text here		
        float tempAmount = (lineCount * betAmounts[currentBet]);
        text.text = tempAmount.ToString();

    }

    /// <summary>
    /// Grays every button except pay table, lobby and settings, which stay usable during a spin.
    /// LightenButtons restores all of them.
    /// </summary>
    public void DarkenButtons()
    {
        for (int i = 0; i < buttonInfo.Length; i++)
        {
            if (buttonInfo[i].functionType != ButtonInfo.FunctionType.PayTable && buttonInfo[i].functionType != ButtonInfo.FunctionType.Lobby && buttonInfo[i].functionType != ButtonInfo.FunctionType.Settings)//paytableBtn , exit , settings
            {
                if (buttonInfo[i].sprite != null && buttonInfo[i].sprite.GetComponent<SpriteRenderer>().material.color != Color.gray)
                    buttonInfo[i].sprite.GetComponent<SpriteRenderer>().material.color = Color.gray;
            }
        }
    }

    public void LightenButtons()
    {
        for (int i = 0; i < buttonInfo.Length; i++)
        {
            if (buttonInfo[i].sprite != null && buttonInfo[i].sprite.GetComponent<SpriteRenderer>().material.color != Color.white)
                buttonInfo[i].sprite.GetComponent<SpriteRenderer>().material.color = Color.white;

        }
    }

    /// <summary>
    /// Raycasts up to 100 units from this object's camera and matches the hit against each button's
    /// sprite transform.
    /// </summary>
    public void Click(Vector3 position)
    {
        Ray ray = camera.ScreenPointToRay(position);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100))
        {
            for (int i = 0; i < buttonInfo.Length; i++)
            {
                if (buttonInfo[i].sprite != null && hit.transform == buttonInfo[i].sprite.transform)
                {
                    if (buttonInfo[i].functionType == ButtonInfo.FunctionType.Spin)
                    {


                        // The spin button charges lineCount * the per-line bet and is ignored
                        // while free spins remain, since EngageScatters runs those.
                        if (scattersLeft == 0) //Don't spin when there are scatter spins left
                            gameObject.SendMessage(buttonInfo[i].functionType.ToString(), (lineCount * betAmounts[currentBet]));
                    }
                    else
                    {
                        // Calls a method on this component named exactly like the button's
                        // function type, such as MaxBet or IncreaseLines, so each enum name needs
                        // a matching parameterless method.
                        Invoke(buttonInfo[i].functionType.ToString(), 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bonus boxes are picked through the bonus camera. Only objects tagged Item count, and only
    /// while picks remain.
    /// </summary>
    public void ClickBonus(Vector3 position)
    {

        Ray ray = bonusInfo.bonusCamera.ScreenPointToRay(position);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.transform.tag == "Item" && picks > 0)
            {
                if (audioInfo.Length > 6 && audioInfo[6].audioClip)
                {
                    // The sound at index 6 only plays if the list is long enough and the clip is
                    // set; volume is stored as a percentage.
                    bonusInfo.bonusCamera.audio.volume = audioInfo[6].audioVolume / 100;
                    bonusInfo.bonusCamera.audio.PlayOneShot(audioInfo[6].audioClip);
                }

                // The box's value, assigned in BonusFade after shuffling, is added to the running
                // bonus total.
                bonusWinnings += hit.collider.GetComponent<BonusObjectValue>().Value;
                hit.collider.GetComponent<BonusObjectValue>().displayValue = true;
                // Hiding the sprite and turning off the collider makes each box pickable only
                // once.
                hit.collider.GetComponent<SpriteRenderer>().enabled = false;
                hit.collider.enabled = false;
                picks--;
                bonusInfo.bonusAmountText.text = picks.ToString();
                // CheckPicks acts only when this pick used up the last one.
                StartCoroutine(CheckPicks());
            }
        }
    }







    /// <summary>
    /// Rebuilds all reel strips and must keep this order. The old face icons are saved before the
    /// reels are destroyed. They are reused while new strips are filled, and faceIcons is read only
    /// after the new strips exist.
    /// </summary>
    public void GenerateNewReels()
    {//릴 생성

        StorePreviousFaceIcons();
        RemovePreviousReels();
        UpdateAmountOfReels();
        UpdateIconsPerReel();
        PopulateFaceIcons();
    }

    /// <summary>
    /// Selects every line and the bet index maxBet; it is blocked during spins, bonus and free
    /// spins like the other bet controls.
    /// </summary>
    public void MaxBet() //Max out the bet and amount of lines
    {
        if (!spinning && !inBonusGame && !scatterSpinning)
        {
            lineCount = linesInfo.lineInfo.Length;
            currentBet = maxBet;
            UpdateText();
        }
    }

    /// <summary>
    /// Starts a spin if no spin or bonus is running, UserData exists and the balance covers
    /// Deduction. Free spins pass 0, so they cost nothing.
    /// </summary>
    public void Spin(float Deduction) //Spin the icon reels
    {
        if (!spinning && !inBonusGame && userData && Deduction <= userData.coins)
        {
            effectsTimer = 0;
            totalPayout = 0;
            displayWinningEffects = false;
            coinShower.enableEmission = false;
            DarkenButtons ();
            UpdateText ();

            if (audioInfo.Length > 0 && audioInfo [0].audioClip) {
                audio.volume = audioInfo [0].audioVolume / 100;
                audio.PlayOneShot (audioInfo [0].audioClip);
            }
            // The stake is taken up front and saved to PlayerPrefs; winnings are added back in
            // StopReel once the last reel lands.
            userData.coins = userData.coins - Deduction;
            userData.fluxCoins = userData.coins;
            PlayerPrefs.SetFloat ("Coins", userData.coins);
            SpinCount (); 								
            // Experience is always lines times the per-line bet, even on a free spin where
            // Deduction is 0.
            userData.AddExperience (betAmounts [currentBet] * lineCount);

            // The result is fixed here: the new strips decide faceIcons and CalculatePayout scores
            // them before any reel has moved.
            GenerateNewReels();
            CalculatePayout();
            spinning = true;

            // Every reel starts at once; Update moves them, and reel audio is set flat with linear
            // rolloff and no 3D panning.
            for (int i = 0; i < 5; i++)
            {
                reelInfo[i].spinning = true;
                reelInfo[i].reel.audio.volume = audioInfo[1].audioVolume / 100;
                reelInfo[i].reel.audio.rolloffMode = AudioRolloffMode.Linear;
                reelInfo[i].reel.audio.panLevel = 0;
            }
            if (FreeSpin.active == true)
                FreeSpin.SetActive(false);

        }
    }


    /// <summary>
    /// When increasing/decreasing the icon amount, store the previous icon's ID's in an array to then fill in the new reels with the same icons
    /// </summary>
    public void StorePreviousFaceIcons()
    {
        // Sized to five reels times three rows. On the first build, iconsSet is false and the
        // array only gets sized; afterwards it takes the current faceIcons so UpdateIconsPerReel
        // can seed the new strips with them.
        Array.Resize(ref prevFaceIcons, reelInfo.Length * 3);
        if (iconsSet)
            prevFaceIcons = faceIcons;
    }

    /// <summary>
    /// Sets the icons of the new reels to the previous icons
    /// </summary>
    public void PopulateFaceIcons()
    {
        // Reads each reel's last three slots, the ones showing once the reel reaches its target.
        Array.Resize(ref faceIcons, reelInfo.Length * 3);
        Array.Resize(ref faceSprites, reelInfo.Length * 3);
        for (int i = 0; i < reelInfo.Length; i++)
        {
			// Reel i's strip has iconsPerReel + i * iconsPerReelDifference slots. With 30 icons
			// and a difference of 5, reel 2 has 40, so rows 0 to 2 come from slots 39, 38 and 37.
			int iconMoreCount = i * iconsPerReelDifference;
			faceIcons[i * 3] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 1].ID;
			faceSprites[i * 3] = iconsPerReel + iconMoreCount - 1;
			faceIcons[i * 3 + 1] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 2].ID;
			faceSprites[i * 3 + 1] = iconsPerReel + iconMoreCount - 2;
			faceIcons[i * 3 + 2] = reelInfo[i].slotOrder[iconsPerReel + iconMoreCount - 3].ID;
			faceSprites[i * 3 + 2] = iconsPerReel + iconMoreCount - 3;
        }
    }


    /// <summary>
    /// Scores the faceIcons already chosen for this spin and leaves the results in each line's
    /// winner, winningValue and winningIconIDs, plus tempScatter and tempBonusState for StopReel to
    /// act on. Every line is cleared first, so results never carry over from the last spin.
    /// </summary>
    public void CalculatePayout()
    {
        tempBonusState = 0;

        for (int i = 0; i < linesInfo.lineInfo.Length; i++)
        {
            linesInfo.lineInfo[i].lineParent.SetActive(false);
            linesInfo.lineInfo[i].winningValue = 0;
            linesInfo.lineInfo[i].winner = false;
        }
        int Scattered = 0;//any scatters in view
        // Scatters are counted over all fifteen visible slots, regardless of paylines.
        for (int i = 0; i < faceIcons.Length; i++) {
            if (iconInfo[faceIcons[i]].iconType == IconInfo.IconType.Scatter)
                Scattered++;

            if (i == faceIcons.Length - 1) {
                if (Scattered >= 3) {
                    // Free spins awarded are the scatter count times (count - 2): 3 scatters give
                    // 3, 4 give 8, and 5 give 15.
                    int scatterMultiplier = Scattered - 2;
                    tempScatter = Scattered * scatterMultiplier;
                }
            }
        }
        // Only the first lineCount lines are scored, matching the lines SetVisuals shows as
        // active.
        for (int i = 0; i < lineCount; i++)
        {
            int Bonused = 0;//has the bonusicon been hit

            // Three or more bonus icons anywhere on an active line start the bonus round and make
            // the line flash. A later qualifying line overwrites the count.
            for (int s = 0; s < 5; s++)
            {
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[s]]].iconType == IconInfo.IconType.Bonus)
                    Bonused++;

                if (s == 4 && Bonused >= 3)
                {
                    tempBonusState = Bonused;
                    linesInfo.lineInfo[i].winner = true;
                }
            }
            // payout.ID is the icon the line pays for and payout.amount is how many positions in a
            // row match it, counted from the payout side.
            PayoutInfo payout = new PayoutInfo(); //payout

            if (payoutOrder == PayoutOrder.fromLeft)
            {
                // The line pays for its first icon unless that is a wild, in which case the first
                // normal icon after it decides.
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[0]]].iconType != IconInfo.IconType.Wild)
                    payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];
                else if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[0]]].iconType == IconInfo.IconType.Wild)
                {
                    // Walks past the leading wilds. For example, Wild, Wild, A, ... pays as A.
                    for (int k = 1; k < 5; k++)
                    {

                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Normal)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[k]];
                            break;
                        }
                        else if (k < 4 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Wild)
                        {
                            continue;
                        }
                        else if (k == 4 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Wild)
                        {
                            // A line of five wilds pays as the wild icon itself.
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];
                            break;
                        }
                        else if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Bonus || iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Scatter)
                        {
                            // A bonus or scatter after leading wilds makes the wild the paying
                            // icon.
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];
                            break;
                        }
                    }
                }

                // Counts matching positions, where wilds count as a match. For example, Wild, A,
                // A, B, A gives ID A and stops before the B, leaving amount 3.
                for (int s = 0; s < 5; s++)
                {
                    payout.amount++;
                    //this part calculates the correct icon multiplier
                    //over here we check for the ID of the icons along the pay line and modify our final payout multiplier accordingly
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        if (s < 4 && payout.ID != faceIcons[linesInfo.lineInfo[i].lineNumbers[s + 1]] && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[s + 1]]].iconType != IconInfo.IconType.Wild)
                        {
                            break;
                        }
                    }
                }
            }

            // Mirrors the left-to-right logic, starting at reel five and walking toward reel one.
            if (payoutOrder == PayoutOrder.fromRight)
            {
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[4]]].iconType != IconInfo.IconType.Wild)
                    payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                else if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[4]]].iconType == IconInfo.IconType.Wild)
                {
                    for (int k = 3; k > -1; k--)
                    {
                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Normal)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[k]];
                            break;
                        }
                        else if (k > 0 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Wild)
                        {
                            continue;
                        }
                        else if (k == 0 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Wild)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                            break;
                        }
                        else if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Bonus || iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[k]]].iconType == IconInfo.IconType.Scatter)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                            break;
                        }
                    }
                }
                for (int s = 4; s > -1; s--)
                {
                    payout.amount++;
                    //this part calculates the correct icon multiplier
                    //over here we check for the ID of the icons along the pay line and modify our final payout multiplier accordingly
                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        if (s > 0 && payout.ID != faceIcons[linesInfo.lineInfo[i].lineNumbers[s - 1]] && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[s - 1]]].iconType != IconInfo.IconType.Wild)
                        {
                            break;
                        }
                    }
                }
            }


            // Two in a row pays only for icons with a nonzero xTwo. Three or more pay xThree,
            // xFour or xFive as set. Each win is the multiplier times the per-line bet, and bonus
            // or scatter IDs never pay here.
            if (payout.amount == 2 && iconInfo[payout.ID].xTwo > 0)
            {
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
                    //Winning payout
                    linesInfo.lineInfo[i].winningValue = iconInfo[payout.ID].xTwo * betAmounts[currentBet];
                    linesInfo.lineInfo[i].winner = true;
                    // Stores the row (0 to 2) of each matched position, in order from the payout
                    // side; StopReel turns these rows back into slots to animate.
                    linesInfo.lineInfo[i].winningIconIDs = new int[2];
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                    }

                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                    }
                }
            }

            // A three-in-a-row win also overwrites the winner and winningValue set by the bonus
            // check above.
            if (payout.amount == 3)
            {
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
                    //Winning payout
                    linesInfo.lineInfo[i].winningValue = iconInfo[payout.ID].xThree * betAmounts[currentBet];
                    linesInfo.lineInfo[i].winner = true;
                    linesInfo.lineInfo[i].winningIconIDs = new int[3];
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                    }

                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                    }
                }
            }

            if (payout.amount == 4)
            {
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
                    //Winning payout
                    linesInfo.lineInfo[i].winningValue = iconInfo[payout.ID].xFour * betAmounts[currentBet];
                    linesInfo.lineInfo[i].winner = true;
                    linesInfo.lineInfo[i].winningIconIDs = new int[4];
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                        linesInfo.lineInfo[i].winningIconIDs[3] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                    }

                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                        linesInfo.lineInfo[i].winningIconIDs[3] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                    }
                }
            }

            if (payout.amount == 5)
            {
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
                    //Winning payout
                    linesInfo.lineInfo[i].winningValue = iconInfo[payout.ID].xFive * betAmounts[currentBet];
                    linesInfo.lineInfo[i].winner = true;
                    linesInfo.lineInfo[i].winningIconIDs = new int[5];
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                        linesInfo.lineInfo[i].winningIconIDs[3] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                        linesInfo.lineInfo[i].winningIconIDs[4] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel;
                    }

                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        linesInfo.lineInfo[i].winningIconIDs[0] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel;
                        linesInfo.lineInfo[i].winningIconIDs[1] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel;
                        linesInfo.lineInfo[i].winningIconIDs[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel;
                        linesInfo.lineInfo[i].winningIconIDs[3] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel;
                        linesInfo.lineInfo[i].winningIconIDs[4] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by Update as each reel lands. Reels 0 to 3 only play the stop sound and may cue the
    /// scatter sound. Reel 4 lands last, and its call settles the whole spin.
    /// </summary>
    public void StopReel(int key)
    {
        reelInfo[key].spinning = false;
        if (audioInfo.Length > 1 && audioInfo[1].audioClip)
            reelInfo[key].reel.audio.PlayOneShot(audioInfo[1].audioClip);


        // Reel 4 is treated as the final reel because it has the most slots and so the longest
        // travel.
        if (key == 4)
        {//마지막 릴
            spinning = false;
            curSpinSpeed = 0;
            audio.Stop();
            float tempPayout = 0;
            // Sums all line winnings and marks the slots on winning lines for animation.
            for (int i = 0; i < linesInfo.lineInfo.Length; i++)
            {
                if (linesInfo.lineInfo[i].winningValue > 0)
                    tempPayout += linesInfo.lineInfo[i].winningValue;

                if (linesInfo.lineInfo[i].winner)
                {
                    for (int k = 0; k < linesInfo.lineInfo[i].winningIconIDs.Length; k++)
                    {
                        // The stored row picks the slot from the end of the strip: row 0 is the
                        // last slot, which is the top visible one. For right-to-left lines, entry
                        // k belongs to reel 4 - k.
                        if (payoutOrder == PayoutOrder.fromLeft)
                            reelInfo[k].slotOrder[reelInfo[k].slotOrder.Length - 1 - linesInfo.lineInfo[i].winningIconIDs[k]].canAnimate = true;

                        if (payoutOrder == PayoutOrder.fromRight)
                            reelInfo[4 - k].slotOrder[reelInfo[4 - k].slotOrder.Length - 1 - linesInfo.lineInfo[i].winningIconIDs[k]].canAnimate = true;
                    }
                    // Emptied after use, so the next spin starts with no marked slots.
                    linesInfo.lineInfo[i].winningIconIDs = new int[0];
                }
            }

            // Newly won free spins are added to any remaining ones. The first one fires 2 seconds
            // later through EngageScatters, and the special sound plays unless a bonus was also
            // hit.
            if (tempScatter > 0)
            {
                scatterTimer = 2;
                scattersLeft += tempScatter;
                tempScatter = 0;
                if (tempBonusState == 0 && specialAudio)
                {
                    if (specialAudio.isPlaying)
                        specialAudio.Stop();

                    specialAudio.volume = audioInfo[2].audioVolume / 100;
                    specialAudio.PlayOneShot(audioInfo[2].audioClip);
                }
                FreeSpin.SetActive(true);
            }

            // Pays out through AddCoins, which also adds to totalPayout, and starts the coin
            // shower and line flashing in Update.
            if (tempPayout > 0)
            {
                AddCoins(tempPayout, true);
                displayWinningEffects = true;
            }

            // Buttons stay grayed while free spins remain.
            if (scattersLeft == 0)
                LightenButtons();

            // Starts the animation check for the three visible slots of every reel; only slots
            // marked above actually animate.
            for (int i = 0; i < reelInfo.Length; i++)
            {
                StartCoroutine(CheckForAnimatedIcons(i, reelInfo[i].slotOrder.Length - 1));
                StartCoroutine(CheckForAnimatedIcons(i, reelInfo[i].slotOrder.Length - 2));
                StartCoroutine(CheckForAnimatedIcons(i, reelInfo[i].slotOrder.Length - 3));
            }

            UpdateText();
            // The bonus round does not start while free spins are being shown. Each bonus icon on
            // the qualifying line gives one pick.
            if (tempBonusState > 0 && !scatterObject.activeSelf)
            {
                picks = tempBonusState;
                StartCoroutine(BonusFade());
            }
        }
        else
        {
            int Scattered = 0;//any scatters in view
            // While one of the first three reels stops, the scatter sound plays if the
            // already-decided result holds at least three scatters.
            if (key < 3)
            { //릴별 스캐터 카운트
                for (int i = 0; i < faceIcons.Length; i++)
                {
                    if (iconInfo[faceIcons[i]].iconType == IconInfo.IconType.Scatter)
                        Scattered++;
                }

                for (int i = 0; i < faceIcons.Length; i++)
                {
                    // temp_index remembers the last scatter cued, and the loop stops after the
                    // first new one, so each early reel stop can play the sound once.
                    if (iconInfo[faceIcons[i]].iconType == IconInfo.IconType.Scatter && temp_index != i && Scattered >= 3)
                    {
                        temp_index = i;
                        if (specialAudio)
                        {
                            if (specialAudio.isPlaying)
                                specialAudio.Stop();

                                specialAudio.volume = audioInfo[2].audioVolume / 100;
                                specialAudio.PlayOneShot(audioInfo[2].audioClip);
                                
                            break;
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the free spins, called each frame from Update while scattersLeft &gt; 0. The timer
    /// counts down only between spins and is held at 3 during a spin, so each free spin starts 3
    /// seconds after the last one landed.
    /// </summary>
    public void EngageScatters()
    {
        if (!scatterObject.activeSelf)
            scatterObject.SetActive(true);

        if (!spinning)
            scatterTimer -= Time.deltaTime;

        if (spinning && scatterTimer != 3)
            scatterTimer = 3.0f;

        if (scatterTimer < 0)
        {
            // A free spin charges nothing but still goes through Spin, so it still needs UserData
            // and idle reels.
            Spin(0);
            scatterTimer = 3f;
            scattersLeft--;

            // The overlay hides once the last free spin has started.
            if (scattersLeft == 0)
            {
                scatterObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Auto spin shares scatterTimer with the free spins and repeats a paid spin of lineCount times
    /// the per-line bet, 3 seconds after each stop.
    /// </summary>
    public void AutoSpinning()
    {

        // Free spins, a bonus or an open gamble switch auto spin off and bring back the start
        // control.
        if (scatterObject.activeSelf || inBonusGame == true || gemble_manager.activeSelf == true)
        {
            auto_manager.SetActive(false);
            auto_start_manager.SetActive(true);
            auto_stop_manager.SetActive(false);
        }
        else
        {
            if (!spinning)
                scatterTimer -= Time.deltaTime;

            if (spinning && scatterTimer != 3)
                scatterTimer = 3.0f;

            if (scatterTimer < 0)
            {
                // Spin itself rejects the call when the balance is too low, so auto spin keeps
                // retrying every 3 seconds.
                Spin(lineCount * betAmounts[currentBet]);
                scatterTimer = 3.0f;//during auto spin the duration between each is arbitrary and doesn't need to be set from the inspector
            }
        }


    }

    //Bonus box fade animation
    public IEnumerator BonusFade()
    {
        // Shows the bonus banner for 3.1 seconds, then opens the pick screen with shuffled prizes.
        inBonusGame = true;
        BonusWord.SetActive(true);

        if (audio.isPlaying)
            audio.Stop();

        if (audioInfo.Length > 3)
            specialAudio.PlayOneShot(audioInfo[3].audioClip);

        bonusInfo.bonusText.animation.Play("ShowBonusWord");

        yield return new WaitForSeconds(3.1f);

        BonusWord.SetActive(false);

        BonusGameManager.SetActive(true);
        // Seven lucky box objects are switched on here, so the BonusLuckyBox array needs at least
        // seven entries.
        BonusLuckyBox[0].SetActive(true);
        BonusLuckyBox[1].SetActive(true);
        BonusLuckyBox[2].SetActive(true);
        BonusLuckyBox[3].SetActive(true);
        BonusLuckyBox[4].SetActive(true);
        BonusLuckyBox[5].SetActive(true);
        BonusLuckyBox[6].SetActive(true);
        // Shuffles the prize list in place. Item i then gets winningAmounts[i], so the list needs
        // at least as many entries as there are bonus items.
        RandomArrangement(bonusInfo.winningAmounts);
        for (int i = 0; i < bonusInfo.bonusItemInfo.Length; i++)
        {
            bonusInfo.bonusItemInfo[i].@object.GetComponent<BonusObjectValue>().Value = bonusInfo.winningAmounts[i];
            // Colliders and renderers are re-enabled because ClickBonus and EndBonusGame turn them
            // off.
            bonusInfo.bonusItemInfo[i].@object.collider.enabled = true;
            bonusInfo.bonusItemInfo[i].@object.renderer.enabled = true;
        }
        bonusInfo.bonusInfoParent.SetActive(true);
        bonusInfo.bonusAmountText.text = picks.ToString();
        
    }

    //random
    public void RandomArrangement(float[] values)
    {       
        // A Fisher-Yates shuffle. Random.Range with int arguments excludes the upper bound, so i +
        // 1 lets an element stay in place. For a length-3 array, index 2 swaps with 0 to 2, then
        // index 1 swaps with 0 or 1.
        for (int i = values.Length - 1; i > 0; i--)
        {
            int randomIndex = UnityEngine.Random.Range(0, i + 1);
            float temp = values[i];
            values[i] = values[randomIndex];
            values[randomIndex] = temp;
        }
    }

    /// <summary>
    /// Ends the bonus one second after the last pick; an earlier pick leaves the coroutine with
    /// nothing to do.
    /// </summary>
    public IEnumerator CheckPicks()
    {
        if (picks == 0)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(EndBonusGame());
        }
    }

    /// <summary>
    /// Closes the bonus: it reveals every box value for 2 seconds, plays the end animation and
    /// sound, pays bonusWinnings through AddCoins, then hides the bonus screen and turns the reels
    /// back on.
    /// </summary>
    public IEnumerator EndBonusGame()
    {
        picks = 0;

        bonusInfo.bonusInfoParent.SetActive(false);
        for (int i = 0; i < bonusInfo.bonusItemInfo.Length; i++)
        {
            bonusInfo.bonusItemInfo[i].@object.collider.enabled = false;
            // Unpicked boxes show their values too, while their sprites are hidden.
            bonusInfo.bonusItemInfo[i].@object.GetComponent<BonusObjectValue>().displayValue = true;
            bonusInfo.bonusItemInfo[i].@object.renderer.enabled = false;
        }

        yield return new WaitForSeconds(2);

        for (int i = 0; i < bonusInfo.bonusItemInfo.Length; i++)
        {
            bonusInfo.bonusItemInfo[i].@object.GetComponent<BonusObjectValue>().displayValue = false;
            bonusInfo.bonusItemInfo[i].valueOpacity = 0;
        }

        // Plays BonusEnd only if the background's animation has a clip by that name.
        if (bonusInfo.bonusBackground.animation["BonusEnd"])
            bonusInfo.bonusBackground.animation.Play("BonusEnd");

        if (audioInfo.Length > 7 && audioInfo[7].audioClip)
        {
            specialAudio.audio.volume = audioInfo[7].audioVolume / 100;
            specialAudio.audio.PlayOneShot(audioInfo[7].audioClip);
        }

        // Update recomputes this from the object states, so the bonus counts as over only once
        // BonusGameManager is deactivated below.
        inBonusGame = false;

        yield return new WaitForSeconds(1);
        fadeValue = 1;


        // Pays the bonus total and starts the coin shower and win display, then clears the total
        // for the next bonus.
        AddCoins(bonusWinnings, true);
        displayWinningEffects = true;
        bonusWinnings = 0;
        UpdateText();
        BonusGameManager.SetActive(false);


        yield return new WaitForSeconds(1);


        if (bonusInfo.bonusBackground.audio.isPlaying) //Stop the audio track if it's still playing
            bonusInfo.bonusBackground.audio.Stop();
        
        // Reactivates every reel object.
        foreach (ReelInfo tempReel in reelInfo)
        {
            tempReel.reel.SetActive(true);
        }


        BonusWord.SetActive(false);

    }

    /// <summary>
    /// Lowers lineCount by one, wrapping from 1 back to all lines. For example, with 9 lines the
    /// sequence from 2 is 1, 9, 8, 7.
    /// </summary>
    public void IncreaseLines()
    {
        if (!spinning && !inBonusGame && !scatterSpinning)
        {
            if (lineCount > 1)
                lineCount--;
            else
                lineCount = linesInfo.lineInfo.Length;

            UpdateText();
            SetVisuals();

        }
    }

    /// <summary>
    /// Raises lineCount by one, wrapping from all lines back to 1.
    /// </summary>
    public void DecreaseLines()
    {
        if (!spinning && !inBonusGame && !scatterSpinning)
        {
            if (lineCount < linesInfo.lineInfo.Length)
                lineCount++;
            else
                lineCount = 1;

            UpdateText();
            SetVisuals();
        }
    }

    public void SetVisuals()
    {
        displayWinningEffects = false;
        for (int i = 1; i < linesInfo.lineInfo.Length + 1; i++)
        {
            if (i <= lineCount)
                linesInfo.lineInfo[i - 1].lineParent.SetActive(true);
            if (i > lineCount)
                linesInfo.lineInfo[i - 1].lineParent.SetActive(false);
        }
    }

    /// <summary>
    /// Steps the bet index down and wraps from 0 to maxBet, so the per-line bet falls, for example
    /// from 1.0 to 0.5.
    /// </summary>
    public void IncreaseBet()
    {
        if (!spinning && !inBonusGame && !scatterSpinning)
        {
			if (currentBet == 0)
				currentBet = maxBet;
			else
				currentBet -= 1;
            UpdateText();
        }


    }

    /// <summary>
    /// Steps the bet index up and wraps from maxBet back to 0.
    /// </summary>
    public void DecreaseBet()
    {
        if (!spinning && !inBonusGame && !scatterSpinning)
        {
			if (currentBet == maxBet)
				currentBet = 0;
			else 
				currentBet += 1;
			UpdateText();
        }

    }
    /// <summary>
    /// Builds the fifteen crossing points, then sets up each configured line: its material, its
    /// five faceIcons indices and its drawn path.
    /// </summary>
    public void GenerateLineInfo()
    {

        for (int i = 0; i < 5; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                // Each point sits at the right edge of its sprite, half the sprite width to the
                // right, and 0.5 toward the camera so lines draw over the icons.
                linePositions[i * 3 + k] = reelInfo[i].slotOrder[reelInfo[i].slotOrder.Length - 1 - k].sprite.transform.position + new Vector3(reelInfo[i].slotOrder[reelInfo[i].slotOrder.Length - 1 - k].size.x / 2, 0, -.5f);
            }
        }
        //Applying the line info (colors, visual setup, etc)
        for (int i = 0; i < linesInfo.lineInfo.Length; i++)
        {
            if (linesInfo.lineInfo[i].lineParent)
            {
                linesInfo.lineInfo[i].lineParent.SetActive(false);
                // Each line gets its own material from lineShader, so setting its colour does not
                // affect other lines.
                linesInfo.lineInfo[i].lineParent.renderer.material = new Material(linesInfo.lineShader);
                linesInfo.lineInfo[i].lineParent.renderer.sharedMaterial.color = linesInfo.lineInfo[i].thisColor;

                // The row chosen for each reel becomes a faceIcons index by adding reel * 3. For
                // example, rows 1,1,1,1,1 give 1,4,7,10,13.
                Array.Resize(ref linesInfo.lineInfo[i].lineNumbers, 5);
                linesInfo.lineInfo[i].lineNumbers[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
                linesInfo.lineInfo[i].lineNumbers[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel + 3;
                linesInfo.lineInfo[i].lineNumbers[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel + 6;
                linesInfo.lineInfo[i].lineNumbers[3] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel + 9;
                linesInfo.lineInfo[i].lineNumbers[4] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel + 12;

                // A line box right of x = 0 is drawn from the right edge inward, otherwise from
                // the left.
                if (linesInfo.lineInfo[i].lineBoxPosition.x > 0)//Determines the direction of each line regards to it's position
                    ReverseLineVisuals(i);
                else
                    LineVisuals(i);

            }
        }
    }

    /// <summary>
    /// Creates a blank line object under a LineManager: a LineRenderer with five LineRenderer
    /// children named Segment 0 to 4, which is the shape LineVisuals expects. It runs from Update
    /// after CreateLine and builds exactly one line per request.
    /// </summary>
    public void GenerateNewLine()
    {
        if (!lines)
        {
            GameObject lineManager = new GameObject();
            lineManager.name = "LineManager";
            lines = lineManager;
        }

        GameObject tempLine = new GameObject();
        tempLine.AddComponent("LineRenderer");
        tempLine.name = "NewLine";

        for (int k = 0; k < 5; k++)
        {
            GameObject tempSegment = new GameObject();
            tempSegment.AddComponent("LineRenderer");
            tempSegment.name = "Segment " + k;
            tempSegment.transform.parent = tempLine.transform;
        }

        tempLine.transform.parent = lines.transform;
        tempLine.SetActive(false);
        generatingLine = false;
    }

    /// <summary>
    /// The parent renderer links the line box to the first reel's point. Each child segment k links
    /// reel k to reel k+1, and the last runs 5 units past reel five. Each segment reuses the
    /// previous renderer's shared material.
    /// </summary>
    public void LineVisuals(int ID)
    {
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(0, linesInfo.lineInfo[ID].lineBoxPosition + new Vector3(.5f, 0, -.5f));
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[0]]);
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

        Transform tempParent = linesInfo.lineInfo[ID].lineParent.transform;
        for (int k = 0; k < 5; k++)
        {
            Transform tempLine = linesInfo.lineInfo[ID].lineParent.transform.GetChild(k);
            tempLine.renderer.material = tempParent.gameObject.renderer.sharedMaterial;
            tempLine.GetComponent<LineRenderer>().SetPosition(0, linePositions[linesInfo.lineInfo[ID].lineNumbers[k]]);
            tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

            if (k < 4)
            {
                tempLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[k + 1]]);
                tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            else
            {
                tempLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[k]] + new Vector3(5, 0, 0));
                tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            tempParent = tempLine;
        }
    }

    /// <summary>
    /// Same path as LineVisuals but from the right: the box links to reel five, segments run
    /// leftward, and the last extends 5 units past reel one.
    /// </summary>
    public void ReverseLineVisuals(int ID)
    {
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(0, linesInfo.lineInfo[ID].lineBoxPosition - new Vector3(.5f, 0, .5f));
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[4]]);
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

        Transform tempParent = linesInfo.lineInfo[ID].lineParent.transform;
        for (int k = 4; k > -1; k--)
        {
            Transform tempLine = linesInfo.lineInfo[ID].lineParent.transform.GetChild(k);
            tempLine.renderer.sharedMaterial = tempParent.renderer.sharedMaterial;
            tempLine.GetComponent<LineRenderer>().SetPosition(0, linePositions[linesInfo.lineInfo[ID].lineNumbers[k]]);
            tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

            if (k > 0)
            {
                tempLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[k - 1]]);
                tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            else
            {
                tempLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[k]] - new Vector3(5, 0, 0));
                tempLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }

            tempParent = tempLine;
        }
    }

    /// <summary>
    /// Always makes exactly five reel objects under this transform, each with its own AudioSource
    /// for the stop sound.
    /// </summary>
    public void UpdateAmountOfReels()
    {
        Array.Resize(ref reelInfo, 5);
        for (int reels = 0; reels < reelInfo.Length; reels++)
        {
            reelInfo[reels] = new ReelInfo();
            reelInfo[reels].reel = new GameObject();
            reelInfo[reels].reel.name = "Reel " + reels;
            reelInfo[reels].reel.transform.parent = transform;
            reelInfo[reels].reel.AddComponent("AudioSource");
            reelInfo[reels].reel.GetComponent<AudioSource>().playOnAwake = false;

        }
    }

    /// <summary>
    /// Fills each reel with fresh slot sprites stacked upward one icon height apart, then sets the
    /// reel's start and target heights. After the first build, slots 0 to 2 reuse the previous face
    /// icons so the reel starts from the old result.
    /// </summary>
    public void UpdateIconsPerReel()
    {
        
        for (int r = 0; r < reelInfo.Length; r++)
        {
			// Later reels get iconsPerReelDifference more slots each. For example, 30 and 5 give
			// 30, 35, 40, 45 and 50 slots.
			int iconMoreCount = r * iconsPerReelDifference;
			Array.Resize(ref reelInfo[r].slotOrder, iconsPerReel + iconMoreCount);
			for (int s = 0; s < iconsPerReel + iconMoreCount; s++)
            {
                reelInfo[r].slotOrder[s] = new SlotInfo();

                GameObject tempobject = new GameObject();
                tempobject.AddComponent("SpriteRenderer");
                tempobject.name = "Slot " + s;
                reelInfo[r].slotOrder[s].sprite = tempobject;


                reelInfo[r].slotOrder[s].sprite.transform.localScale = new Vector3(iconSize, iconSize, 1);



                if (iconInfo.Length > 0)
                {
                    int randomIntRange = 0;

                    // Rejection sampling: a random icon is kept with probability 1 / (frequency +
                    // 1), with frequency cast to int. Frequency 0 always keeps it and 3 keeps it a
                    // quarter of the time, so higher values make an icon rarer. It keeps trying
                    // until one is kept.
                    for (; ; )
                    {
                        randomIntRange = UnityEngine.Random.Range(0, iconInfo.Length);
                        float chance = (int)iconInfo[randomIntRange].frequency + 1;

                        float randomValue = UnityEngine.Random.value;

                        if (1 / chance > randomValue)
                            break;
                    }
                    if (!iconsSet)
                        reelInfo[r].slotOrder[s].ID = randomIntRange;

                    if (iconsSet)
                    {
                        // Slot s gets the old face icon from row 2 - s. At the start height, slot
                        // 0 shows at the bottom and slot 2 at the top, the same rows those icons
                        // held before.
                        if (s < 3)
                        {
                            int count = 2 - s;
                            reelInfo[r].slotOrder[s].ID = prevFaceIcons[r * 3 + count];
                        }
                        else
                        {
                            reelInfo[r].slotOrder[s].ID = randomIntRange;
                        }
                    }


                    reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[reelInfo[r].slotOrder[s].ID].sprite;

                    reelInfo[r].slotOrder[s].size = new Vector2(reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().bounds.extents.x * 2, reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().bounds.extents.y * 2);

                    // Reels sit one icon width apart and centred around x = 0. Slot s sits s icon
                    // heights above the reel origin, with the first slot's size deciding the
                    // spacing.
                    reelInfo[r].slotOrder[s].sprite.transform.position = new Vector3(r * reelInfo[r].slotOrder[s].size.x - reelInfo[r].slotOrder[s].size.x * 2.5f, reelInfo[r].reel.transform.position.y + s * reelInfo[r].slotOrder[s].size.y, 0);
                }


                reelInfo[r].slotOrder[s].sprite.transform.parent = reelInfo[r].reel.transform;
            }
            // At the start height, slots 0 to 2 fill the three visible rows.
            RepositionReel(r, -reelInfo[r].slotOrder[0].size.y);
			int target = iconsPerReel + iconMoreCount-2;
            // The target lowers the reel by slotCount - 2 icon heights, so the last three slots
            // land in the same rows. With 30 slots, the reel travels 27 icon heights from start to
            // target.
            reelInfo[r].targetPosition = reelInfo[r].slotOrder[0].size.y * -target;
        }
        prevIconCount = iconsPerReel;
    }

    /// <summary>
    /// Only the y position changes, and x and z stay as they were.
    /// </summary>
    public void RepositionReel(int ID, float yPos)
    {
        Vector3 tempPos = reelInfo[ID].reel.transform.position;
        tempPos.y = yPos;
        reelInfo[ID].reel.transform.position = tempPos;
    }

    /// <summary>
    /// Only sets a flag; the line is built on the next Update, which also runs in edit mode.
    /// </summary>
    public void CreateLine()
    {
        generatingLine = true;
    }

    /// <summary>
    /// DestroyImmediate removes the old sprites and reels at once, which also works in edit mode.
    /// </summary>
    public void RemovePreviousReels()
    {
        if (reelInfo.Length > 0)
        {
            foreach (ReelInfo tempReel in reelInfo)
            {
                if (tempReel.slotOrder.Length > 0)
                {
                    for (int i = 0; i < tempReel.slotOrder.Length; i++)
                        DestroyImmediate(tempReel.slotOrder[i].sprite);
                }

                DestroyImmediate(tempReel.reel);
            }
        }
    }

    /// <summary>
    /// The increment flag and bet index go to UserData. totalPayout grows by amount even without
    /// UserData, and the win display reads it.
    /// </summary>
    public void AddCoins(float amount, bool increment)
    {

        if (userData)
            userData.AddCoins(amount, increment, currentBet);

        totalPayout += amount;
    }

    public void AddExperience(float amount)
    {
        if (userData)
            userData.AddExperience(amount);
    }


    /// <summary>
    /// Draws a coloured numbered box at each line's lineBoxPosition while no bonus or gamble is
    /// showing.
    /// </summary>
    void OnGUI()
    {
        if (!BonusGameManager.active && !gemble_manager.active && !inBonusGame)
        {
            for (int i = 0; i < linesInfo.lineInfo.Length; i++)
            {
                GUI.skin.label.alignment = TextAnchor.MiddleLeft;
                //Finding the line button position
                Vector3 cachePosition = camera.WorldToScreenPoint(linesInfo.lineInfo[i].lineBoxPosition);
                // Screen points start at the bottom left but GUI coordinates start at the top
                // left, so y is flipped against the screen height.
                Vector2 position = new Vector2(cachePosition.x, Screen.height - cachePosition.y);

                GUI.color = linesInfo.lineInfo[i].thisColor;
                GUI.DrawTexture(new Rect(position.x - linesInfo.lineBoxSize.x / 2, position.y - linesInfo.lineBoxSize.y / 2, linesInfo.lineBoxSize.x, linesInfo.lineBoxSize.y), linesInfo.lineBlock);

                //Numbering the lines
                int lineNumber = i + 1;

                GUI.color = Color.black;
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.skin.label.fontSize = (int)linesInfo.lineNumberSize;
                // The 50 by 50 label is centred on the box, and the font size is reset to 0
                // afterwards so other GUI text keeps the default.
                GUI.Label(new Rect(position.x - 25, position.y - 25, 50, 50), lineNumber.ToString());
                //Back to normal settings
                GUI.skin.label.fontSize = 0;
            }
        }
    }
}
