using UnityEngine;
using System.Collections;

/// <summary>
/// Cascading variant. Five columns of three physics-driven symbols fall onto trap doors. Winning
/// symbols explode, the rest fall into the gaps and new symbols drop in above, and payout is
/// checked again until a drop brings no win.
/// </summary>
[System.Serializable]
public class DropSlots : MonoBehaviour
{
    public ParticleSystem coinShower;
    public ParticleSystem explosionParticle;
    public SpriteRenderer[] trapDoors;
    public Vector2[] elbowPositions;
    public AudioSource specialAudio;
    public GameObject scatterObject;
    public TextMesh scatterCountObject;
    public Texture2D payTableImage;
    public PayoutOrder payoutOrder;
    
    [Range(0, 5)]
    public float iconSize;
    
    [Range(0, 20)]
    public int scatterSize;
    
    [Range(3, 17)]
    public int maxBet;
    
    public float[] betAmounts = new float[] {0.1f, 0.25f, 0.5f, 1.0f, 2.0f, 5.0f, 10.0f, 15.0f, 20.0f, 25.0f, 50.0f, 100.0f, 150.0f, 200.0f, 250.0f, 300.0f, 500.0f, 1000.0f};
    public IconInfo[] iconInfo;
    public AudioInfo[] audioInfo;
    public LinesInfo linesInfo;
    public ButtonInfo[] buttonInfo;
    public DisplayInfo[] displayInfo;
    public GameObject lines;
    public ReelInfo[] reelInfo;
    
    [HideInInspector]
    public int tempScatter;
    
    int scattersLeft;
    int lineCount;
    float scatterTimer;
    float effectsTimer;
    float totalPayout;
    float fadeValue;
    /// <summary>
    /// 5 reels × 3 rows at reel * 3 + row, with row 0 at the top. slotOrder keeps the opposite
    /// order, with slot 0 as the lowest symbol.
    /// </summary>
    int[] faceIcons = new int[15];
    /// <summary>
    /// Starts at betAmounts[3], which is 1.0 per line.
    /// </summary>
    int currentBet = 3;
    int picks;
    UserData userData;
    GameObject currentSymbolBundle;
    bool displayWinningEffects;
    bool generatingSymbols;
    bool generatingLine;
    bool showPayTable;
    bool touching;
    
    [HideInInspector]
    public bool spinning;
    
    [HideInInspector]
    public bool dropping;

    Vector3[] linePositions = new Vector3[15];

    //Called at the very first frame the script is activated and loaded.
    void Awake()
    {
        // Blocks Spin until the first columns have finished spawning.
        generatingSymbols = true;
        
        //Verify if player's object actually exists and grab its script reference.
        if (GameObject.FindWithTag("Player"))
            userData = GameObject.FindWithTag("Player").GetComponent<UserData>();
        
        //First-time calling array functions should be done in the Awake function, keep it in mind for the future.
        //I encourage you to actually make reelInfo contain everything under it though, following JavaScript syntax
        //will not work here. Same goes for LineInfo.
        System.Array.Resize(ref faceIcons, 15);
        // reelInfo is rebuilt as 5 fresh reels of 3 slots, so anything set in the inspector is
        // replaced.
        System.Array.Resize(ref reelInfo, 5);
        
        for (int i = 0;i < 5;i++)
        {
            reelInfo[i] = new ReelInfo();
            System.Array.Resize(ref reelInfo[i].slotOrder, 3);
            
            for (int o = 0;o < 3;o++)
            {
                reelInfo[i].slotOrder[o] = new SlotInfo();
                reelInfo[i].slotOrder[o].ID = GenerateNewID();
            }
        }
        
        //Play the audio track.
        if (audioInfo[3].audioClip)
            audio.PlayOneShot(audioInfo[3].audioClip);
        
        //Obviously vital initilization here.
        scatterObject.SetActive(false);
        coinShower.enableEmission = false;
        // Spawning takes 15 × 0.05 = 0.75 s. GenerateNewColumns sets spinning when done, which
        // starts the landing checks in Update.
        StartCoroutine(GenerateNewColumns());
        // Line data must exist before lineCount and the payout read it.
        GenerateLineInfo();
        
        lineCount = linesInfo.lineInfo.Length;
        
        // Reads the IDs drawn above without drawing new ones.
        PopulateFaceIcons(false);
        UpdateText();
        
        fadeValue = 1;
        
        Debug.Log("asdsadsadsa");
    }
    
    void Update()
    {
        // While the pay table is shown, a click only closes it.
        if (Input.GetMouseButtonDown(0))
            if (showPayTable)
                showPayTable = false;
            else
                Click(Input.mousePosition);
        
        // Touches skip the pay table check and go straight to Click. touching is cleared only
        // while three or four fingers are down.
        if (Input.touchCount > 0 && !touching)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && !touching)
            {
                touching = true;
                Click(Input.GetTouch(0).position);
            }
        }
        
        //Doing stuff with multiple touches.
        if (Input.touchCount == 3 || Input.touchCount == 4)
            if (touching)
                touching = false;
        
        //Lets activae our fancy display effects.
        if (displayWinningEffects)
        {
            //Fusion Coins' are used here for smooth adding and subtracting playing with coins.
            //We can turn on/off the coin emitter here too.
            if (userData.fluxCoins != userData.coins)
                if (!coinShower.enableEmission)
                    coinShower.enableEmission = true;
            
            if (userData.fluxCoins == userData.coins)
                if (coinShower.enableEmission == true)
                    coinShower.enableEmission = false;
            
            //This serves as a timer for smoothly animated effects.
            effectsTimer += Time.deltaTime;
            
            //Determine if visual effects of a specific line should be displayed.
            foreach (LineInfo lineInfo in linesInfo.lineInfo)
            {
                if (lineInfo.winner)
                {
                    // Winning lines blink on a 1-second cycle, shown for 0.75 s and hidden for
                    // 0.25 s.
                    if (effectsTimer < 0.75f)
                    {
                        if (!lineInfo.lineParent.activeSelf)
                            lineInfo.lineParent.SetActive(true);
                    }

                    if (effectsTimer > 0.75f)
                    {
                        if (lineInfo.lineParent.activeSelf)
                            lineInfo.lineParent.SetActive(false);
                        
                        if (effectsTimer >= 1)
                            effectsTimer = 0;
                    }
                }
            }
        }
        
        if (scattersLeft > 0)
        {
            //This is only displayed when you acquire a bunch of scatters and should probably be refactored in the future on a timer.
            if (scatterCountObject.text != scattersLeft.ToString())
                scatterCountObject.text = scattersLeft.ToString();
            
            EngageScatters();
        }
        
        if (spinning)
        {
            for (int column = 0;column < 5;column++)
            {
                // A symbol counts as landed once it is below y 5 and no longer moving down.
                // collided makes the landing sound play only once per landing.
                for (int row = 0;row < 3;row++)
                {
                    //This seems so inefficient to be doing every frame, needs more fixes.
                    if (!reelInfo[column].slotOrder[row].collided)
                        if (reelInfo[column].slotOrder[row].sprite.gameObject.rigidbody2D.velocity.y >= 0)
                            if (reelInfo[column].slotOrder[row].sprite.transform.position.y < 5)
                            {
                                //Play our audio track.
                                if (audioInfo.Length > 0)
                                    reelInfo[column].slotOrder[row].sprite.gameObject.audio.PlayOneShot(audioInfo[0].audioClip);
                                
                                //You guys, we collided!
                                reelInfo[column].slotOrder[row].collided = true;
                            }
                    
                    // Falling faster than 0.1 again, after a bounce or in a cascade, rearms the
                    // sound.
                    if (reelInfo[column].slotOrder[row].collided)
                        if (reelInfo[column].slotOrder[row].sprite.gameObject.rigidbody2D.velocity.y < -0.1f)
                            reelInfo[column].slotOrder[row].collided = false;
                }
            }
            
            // Slot 2 of reel 4 is the last symbol spawned, so its landing marks the whole drop as
            // settled. CheckForWinningSymbols clears spinning before its first yield, so it starts
            // only once per landing.
            if (reelInfo[4].slotOrder[2].sprite.gameObject.rigidbody2D.velocity.y >= 0)
                if (reelInfo[4].slotOrder[2].sprite.transform.position.y < 5)
                    StartCoroutine(CheckForWinningSymbols());
        }
    }

    //Caught a click event? Send it over to the proper functions and BAM! You're in Candyland.
    void Click(Vector3 position)
    {
        // Buttons need 3D colliders within 100 units of this object's camera.
        Ray ray = camera.ScreenPointToRay(position);
        RaycastHit hit;
        
        if (Physics.Raycast(ray, out hit, 100))
        {
            // A hit Spin button charges lineCount × betAmounts[currentBet] unless free spins
            // remain. Any other button runs the method named after its functionType, which must
            // take no arguments.
            foreach (ButtonInfo info in buttonInfo)
            {
                //Send the good news to our fat friend here.
                if(info.sprite != null && hit.transform == info.sprite.transform)
                {
                    if (info.functionType == ButtonInfo.FunctionType.Spin)
                    {
                        //Oi buddy, spin that reel.
                        if (scattersLeft == 0)
                            gameObject.SendMessage(info.functionType.ToString(), lineCount * betAmounts[currentBet]);
                    }
                    
                    //We need to find a better way to handle non-argumented functions. Radar works for now...
                    else
                        Invoke(info.functionType.ToString(), 0);
                }
            }
        }
    }

    //Positions each icon individually per reel. Potentially fixable with Rigidbody2D (pretty sure it's physics-based, find out why).
    IEnumerator GenerateNewColumns()
    {
        // Removes the previous symbols, including those that fell through the open trap doors.
        if (currentSymbolBundle != null)
            Destroy(currentSymbolBundle);
        
        //Hmmm....I wonder what's in here.
        currentSymbolBundle = new GameObject();
        currentSymbolBundle.name = "Symbols";
        
        for (int i = 0; i < 5; i++)
        {
            for (int n = 0; n < 3; n++)
            {
                // Spawns reel by reel, bottom to top, so reel 4 slot 2 comes last, which the
                // landing check in Update relies on.
                SpawnSymbol(i, n);
                yield return new WaitForSeconds(0.05f);
            }
        }
        
        // Spin stays blocked until all 15 symbols are placed.
        generatingSymbols = false;
        spinning = true;
    }

    //This needs iteration. Every line is set in place using specific vectors from info. Inefficient mathematics OR hard-coding needs to be fixed here.
    void GenerateNewLine()
    {
        if (!lines)
        {
            GameObject lineManager = new GameObject();
            lineManager.name = "LineManager";
            lines = lineManager;
        }
        
        GameObject lineObject = new GameObject();
        lineObject.AddComponent("LineRenderer");
        lineObject.name = "NewLine";
        
        // Five children, one segment per reel, matching the GetChild(0..4) calls in LineVisuals.
        for (int i = 0; i < 5; i++)
        {
            GameObject newLine = new GameObject();
            newLine.AddComponent("LineRenderer");
            newLine.name = "Segment " + i;
            
            newLine.transform.parent = lineObject.transform;
        }

        lineObject.transform.parent = lines.transform;
        lineObject.SetActive(false);

        generatingLine = false;
    }

    //Yet, we populate linePositions with elbowPositions to a predetermined order.
    void GenerateLineInfo()
    {
        //First, we determine where the elbows are by a Vector2 array.
        for (int i = 0;i < 5;i++)
            for (int o = 0;o < 3;o++)
                linePositions[i * 3 + o] = new Vector3(elbowPositions[i * 3 + o].x, elbowPositions[i * 3 + o].y, -0.5f);
        
        //Second, we configure every line.
        for (int i = 0;i < linesInfo.lineInfo.Length;i++)
        {
            linesInfo.lineInfo[i].lineParent.SetActive(false);
            // Each line gets its own material, so setting its color leaves the other lines
            // unchanged.
            linesInfo.lineInfo[i].lineParent.renderer.material = new Material(linesInfo.lineShader);
            linesInfo.lineInfo[i].lineParent.renderer.sharedMaterial.color = linesInfo.lineInfo[i].thisColor;
            
            System.Array.Resize(ref linesInfo.lineInfo[i].lineNumbers, 5);
            // Converts rows to faceIcons indices by adding reel * 3, e.g. rows 1, 0, 2, 1, 1 give
            // 1, 3, 8, 10, 13.
            linesInfo.lineInfo[i].lineNumbers[0] = (int)linesInfo.lineInfo[i].LineNumbers.firstReel;
            linesInfo.lineInfo[i].lineNumbers[1] = (int)linesInfo.lineInfo[i].LineNumbers.secondReel + 3;
            linesInfo.lineInfo[i].lineNumbers[2] = (int)linesInfo.lineInfo[i].LineNumbers.thirdReel + 6;
            linesInfo.lineInfo[i].lineNumbers[3] = (int)linesInfo.lineInfo[i].LineNumbers.forthReel + 9;
            linesInfo.lineInfo[i].lineNumbers[4] = (int)linesInfo.lineInfo[i].LineNumbers.fifthReel + 12;
            
            // A box right of x 0 is drawn from reel 4 leftwards.
            if (linesInfo.lineInfo[i].lineBoxPosition.x > 0)
                ReverseLineVisuals(i);
            else
                LineVisuals(i);
        }
    }

    //Cost-Intensitive, I believe. Needs looking into and potentially mathematical changes.
    void LineVisuals(int ID)
    {
        // The parent renderer runs from the line box to the reel 0 elbow. lineParent needs five
        // child LineRenderers, one per reel.
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(0, linesInfo.lineInfo[ID].lineBoxPosition + new Vector3(0.5f, 0, -0.5f));
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[0]]);
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

        Transform previousLine = linesInfo.lineInfo[ID].lineParent.transform;
        
        for (int i = 0; i < 5; i++)
        {
            Transform newLine = linesInfo.lineInfo[ID].lineParent.transform.GetChild(i);
            
            newLine.renderer.material = previousLine.gameObject.renderer.sharedMaterial;
            newLine.GetComponent<LineRenderer>().SetPosition(0, linePositions[linesInfo.lineInfo[ID].lineNumbers[i]]);
            newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            
            if (i < 4)
            {
                newLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[i + 1]]);
                newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            
            if (i >= 4)
            {
                // The last segment runs 5 units past the reel 4 elbow.
                newLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[i]] + new Vector3(5, 0, -0.5f));
                newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            
            previousLine = newLine;
        }
    }

    //Ditto.
    void ReverseLineVisuals(int ID)
    {
        // Mirror of LineVisuals, starting at reel 4 and ending 5 units left of reel 0.
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(0, linesInfo.lineInfo[ID].lineBoxPosition - new Vector3(0.5f, 0, -0.5f));
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[4]]);
        linesInfo.lineInfo[ID].lineParent.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);

        Transform previousLine = linesInfo.lineInfo[ID].lineParent.transform;
        
        for (int i = 4; i > -1; i--)
        {
            Transform newLine = linesInfo.lineInfo[ID].lineParent.transform.GetChild(i);
            
            //OMG THERES MORE!
            newLine.renderer.sharedMaterial = previousLine.renderer.sharedMaterial;
            newLine.GetComponent<LineRenderer>().SetPosition(0, linePositions[linesInfo.lineInfo[ID].lineNumbers[i]]);
            newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            
            if (i > 0)
            {
                newLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[i - 1]]);
                newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            
            if (i <= 0)
            {
                newLine.GetComponent<LineRenderer>().SetPosition(1, linePositions[linesInfo.lineInfo[ID].lineNumbers[i]] - new Vector3(5, 0, -0.5f));
                newLine.GetComponent<LineRenderer>().SetWidth(linesInfo.lineWidth, linesInfo.lineWidth);
            }
            
            previousLine = newLine;
        }
    }

    //Scatter logic. Engage again! All aloooongg that wateherr-front...
    void EngageScatters()
    {
        if (!scatterObject.activeSelf)
            scatterObject.SetActive(true);
        
        // The countdown runs only while idle and is held at 3 during a drop, so each free spin
        // starts 3 s after the previous one lands.
        if (!spinning)
            scatterTimer -= Time.deltaTime;
        
        if (spinning)
            if (scatterTimer != 3)
                scatterTimer = 3;
        
        // A free spin is a Spin that charges nothing.
        if (scatterTimer < 0)
        {
            //Ignite free spin.
            StartCoroutine(Spin(0));
            scatterTimer = 3;
            scattersLeft--;
            
            if (scattersLeft == 0)
                scatterObject.SetActive(false);
        }
    }

    //You win a coin, whoopdeedo.
    void AddCoins(float amount, bool increment)
    {
        if (userData)
            userData.AddCoins(amount, increment, currentBet);
        
        // totalPayout grows even without UserData, and the bet index rather than the amount is
        // passed on.
        totalPayout += amount;
    }

    //You win some experience, get a promotion and now you're high class.
    void AddExperience(float amount)
    {
        if (userData)
            userData.AddExperience(amount);
    }

    //Increase lines.
    void IncreaseLines()
    {
        if (!spinning)
            if (scattersLeft == 0)
                if (!dropping)
                {
                    // Steps lineCount up, wrapping to 1 after the full count. SetVisuals then
                    // shows which lines are active.
                    if (lineCount < linesInfo.lineInfo.Length)
                        lineCount += 1;
                    else
                        lineCount = 1;
                    
                    UpdateText();
                    SetVisuals();
                }
    }

    //Decrease lines.
    void DecreaseLines()
    {
        if (!spinning)
            if (scattersLeft == 0)
                if (!dropping)
                {
                    // Steps lineCount down, wrapping from 1 to the full count.
                    if (lineCount > 1)
                        lineCount -= 1;
                    else
                        lineCount = linesInfo.lineInfo.Length;
                    
                    UpdateText();
                    SetVisuals();
                }
    }

    //Turn all off.
    void DisableAllVisuals()
    {
        displayWinningEffects = false;
        
        // i runs from 1 to Length and indexes i − 1, so every line is covered.
        for (int i = 1; i < linesInfo.lineInfo.Length + 1; i++)
            linesInfo.lineInfo[i - 1].lineParent.SetActive(false);
        
        coinShower.enableEmission = false;
    }

    //On the next spin, enable the proper lines, for the amount of lines going. This should potentially be set at the beginning of the drop event.
    void SetVisuals()
    {
        displayWinningEffects = false;
        
        for (int i = 1; i < linesInfo.lineInfo.Length + 1; i++)
        {
            // The first lineCount lines are shown and the rest are hidden.
            if (i <= lineCount)
                linesInfo.lineInfo[i - 1].lineParent.SetActive(true);
            
            if (i > lineCount)
                linesInfo.lineInfo[i - 1].lineParent.SetActive(false);
        }
    }

    //Increase betAmount array. To be deprecated with a real betting formula somewhere.
    void IncreaseBet()
    {
        if (!spinning)
            if (scattersLeft == 0)
                if (!dropping)
                {
                    // Moves to the next entry in betAmounts, wrapping from maxBet to 0.
                    if (currentBet == maxBet)
                        currentBet = 0;
                    else
                        currentBet++;
                    
                    UpdateText();
                }
    }

    //Self-explained.
    void DecreaseBet()
    {
        if (!spinning)
            if (scattersLeft == 0)
                if (!dropping)
                {
                    // Moves to the previous entry, wrapping from 0 to maxBet.
                    if (currentBet == 0)
                        currentBet = maxBet;
                    else
                        currentBet -= 1;
                    
                    UpdateText();
                }
    }

    /// <summary>
    /// Runs only when idle and with a UserData present. Free spins arrive with Deduction 0 and
    /// still award experience for the current bet.
    /// </summary>
    IEnumerator Spin(float Deduction)
    {
        //Make sure to check all these first.
        if (!spinning)
            if (!dropping)
                if (!generatingSymbols)
                    if (userData)
                        if (Deduction <= userData.coins)
                        {
                            //Play audio track 1.
                            if (audioInfo[1].audioClip)
                                audio.PlayOneShot(audioInfo[1].audioClip);
                            
                            //Initialize Spin.
                            dropping = true;
                            totalPayout = 0;
                            DisableAllVisuals();
                            
                            //Remove player coingage and update text.
                            userData.coins = userData.coins - Deduction;
                            userData.fluxCoins = userData.coins;
                            // fluxCoins is set equal to coins so the deduction shows no coin
                            // shower, and the balance is saved under "Coins".
                            PlayerPrefs.SetFloat("Coins", userData.coins);
                            userData.AddExperience(betAmounts[currentBet] * lineCount);
                            
                            UpdateText();
                            
                            //Fun stuff with buttons.
                            DarkenButtons();
                            
                            //Start column regeneration sequence.
                            generatingSymbols = true;
                            
                            // Trap doors open reel by reel, 0.1 s apart, so the old symbols fall
                            // out column by column.
                            for (int i = 0; i < 5; i++)
                            {
                                trapDoors[i].gameObject.SetActive(false);
                                yield return new WaitForSeconds(0.1f);
                            }
                            
                            //Optical illusion-icon pop, hide.
                            yield return new WaitForSeconds(0.5f);
                            
                            // The new result is drawn and paid out before any new symbol exists,
                            // so the spawned columns only display it.
                            PopulateFaceIcons(true);
                            CalculatePayout();
                            
                            // The first new symbol spawns before this coroutine's first yield, so
                            // the trap doors closed just after are in place before it falls.
                            StartCoroutine(GenerateNewColumns());
                            
                            for (int i = 0; i < 5; i++)
                                trapDoors[i].gameObject.SetActive(true);
                            
                            //Play this audio track again.
                            if (audioInfo[3].audioClip)
                                audio.PlayOneShot(audioInfo[3].audioClip);
                        }
    }

    //Rearrange IconIDs. Should be fixed to never calculate payout if this is needed (on animation frame, not before payout).
    void PopulateFaceIcons(bool Repopulate)
    {
        // With Repopulate, new IDs are drawn; without it, the current IDs are re-read after a
        // cascade. Slot o maps to row 2 − o, so the lowest symbol fills the bottom row.
        for (int i = 0; i < 5; i++)
        {
            for (int o = 0; o < 3; o++)
            {
                if (Repopulate)
                    reelInfo[i].slotOrder[o].ID = GenerateNewID();
                
                int reversed = (2 - o);
                faceIcons[i * 3 + reversed] = reelInfo[i].slotOrder[o].ID;
            }
        }
    }
    
    //Slot icon generation using statistical frequency.
    int GenerateNewID()
    {
        int IconID;
        
        while (true)
        {
            // Rejection sampling. An icon is accepted with probability 1 / (frequency + 1), with
            // frequency truncated to int, so a higher frequency means a rarer icon. E.g. frequency
            // 0 is always accepted and frequency 3 one time in four. A truncated frequency of −2
            // or lower is never accepted.
            IconID = Random.Range(0, iconInfo.Length);
            float chance = (int)iconInfo[IconID].frequency + 1;
            float randomValue = Random.value;
            if (1 / chance > randomValue)
                break;
        }
        
        return IconID;
    }
    
    //A little small to be one of our methods...
    void CalculatePayout()
    {
        foreach (LineInfo lineInfo in linesInfo.lineInfo)
        {
            lineInfo.lineParent.SetActive(false);
            lineInfo.winningValue = 0;
            lineInfo.winner = false;
        }
        
        // Scatters anywhere give count × (count − 2) free spins: 3 give 3, 4 give 8 and 5 give 15.
        int scatterCount = 0;
        for (int i = 0; i < faceIcons.Length; i++)
        {
            if (iconInfo[faceIcons[i]].iconType == IconInfo.IconType.Scatter)
                scatterCount += 1;
            
            if (i == faceIcons.Length - 1 && scatterCount >= 3)
            {
                int scatterMultiplier = scatterCount - 2;
                tempScatter = scatterCount * scatterMultiplier;
            }
        }        
        
        for (int i = 0; i < lineCount; i++)
        {
            PayoutInfo payout = new PayoutInfo();
            
            if (payoutOrder == PayoutOrder.fromLeft)
            {
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[0]]].iconType != IconInfo.IconType.Wild)
                    payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];

                // A leading Wild takes the ID of the first Normal icon further along. If the rest
                // are all Wild, or a Scatter comes first, it keeps its own ID. Bonus icons are
                // passed over in this scan.
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[0]]].iconType == IconInfo.IconType.Wild)
                    for (int o = 1; o < 5; ++o) 
                    {
                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Normal)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[o]];
                            break;
                        }
                        
                        if (o < 4 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Wild)
                        {
                            continue;
                        }
                        
                        if (o == 4 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Wild)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];
                            break;
                        }
                        
                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Scatter)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[0]];
                            break;
                        }
                    }
                
                // Run length from reel 0 stops when the next cell is neither the chosen ID nor
                // Wild. E.g. Wild, A, A, Wild, B gives ID A and amount 4.
                for (int o = 0; o < 5; ++o)
                {
                    payout.amount += 1;
                    if (payoutOrder == PayoutOrder.fromLeft)
                        if (o < 4)
                            if (payout.ID != faceIcons[linesInfo.lineInfo[i].lineNumbers[o + 1]])
                                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o + 1]]].iconType != IconInfo.IconType.Wild)
                                {
                                    break;
                                }
                }
            }
            
            // Mirror of the fromLeft case, reading from reel 4 towards reel 0.
            if (payoutOrder == PayoutOrder.fromRight)
            {
                //Fix for WILD array out-of-bounds error.
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[4]]].iconType != IconInfo.IconType.Wild)
                    payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                
                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[4]]].iconType == IconInfo.IconType.Wild)
                    for (int o = 3; o > -1; o--) 
                    {
                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Normal)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[o]];
                            break;
                        }
                        
                        if (o > 0 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Wild)
                        {
                            continue;
                        }
                        
                        if (o == 0 && iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Wild)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                            break;
                        }
                        
                        if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o]]].iconType == IconInfo.IconType.Scatter)
                        {
                            payout.ID = faceIcons[linesInfo.lineInfo[i].lineNumbers[4]];
                            break;
                        }
                    }
                
                for (int o = 4; o > -1; o--)
                {
                    payout.amount += 1;
                    if (payoutOrder == PayoutOrder.fromRight)
                        if (o > 0)
                            if (payout.ID != faceIcons[linesInfo.lineInfo[i].lineNumbers[o - 1]])
                                if (iconInfo[faceIcons[linesInfo.lineInfo[i].lineNumbers[o - 1]]].iconType != IconInfo.IconType.Wild)
                                {
                                    break;
                                }
                }
            }
            
            //Reward stuff, look I won!
            if (iconInfo[payout.ID].xTwo > 0)
                if (payout.amount == 2)
                    if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                    {
                        // Pays the icon's factor times the per-line bet. Only Normal or Wild IDs
                        // pay, and two-icon runs pay only when xTwo is set.
                        linesInfo.lineInfo[i].winningValue = iconInfo[payout.ID].xTwo * betAmounts[currentBet];
                        linesInfo.lineInfo[i].winner = true;
                        // Holds the row of each winning cell, ordered from the paying side.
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
            
            if (payout.amount == 3)
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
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
            
            if (payout.amount == 4)
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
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
            
            if (payout.amount == 5)
                if (iconInfo[payout.ID].iconType == IconInfo.IconType.Normal || iconInfo[payout.ID].iconType == IconInfo.IconType.Wild)
                {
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
    
    //These things go boom.
    IEnumerator ExplodeSymbol(int r, int n)
    {
        // The 1 s delay is shorter than the 1.1 s that CheckForWinningSymbols waits, so these
        // symbols are gone before it looks for empty slots.
        yield return new WaitForSeconds(1);
        
        //Play audio track 4 to make it look as though we are actually exploding symbols.
        if (audioInfo[4].audioClip)
            audio.PlayOneShot(audioInfo[4].audioClip);
        
        //Generate the explosion particle at the symbol's center.
        Instantiate(explosionParticle, reelInfo[r].slotOrder[2 - n].sprite.transform.position + new Vector3(reelInfo[r].slotOrder[2 - n].size.x / 2, reelInfo[r].slotOrder[2 - n].size.y / 2, 0), Quaternion.Euler(0, 180, 0));
        //Destroy the symbol, we're killing em' all.
        Destroy(reelInfo[r].slotOrder[2 - n].sprite);
    }

    //Winner, winner, Bitcoin for dinner!
    IEnumerator CheckForWinningSymbols()
    {
        // Each cascade round adds its own winnings. Cells to explode are collected first and
        // exploded after the payout.
        float winnings = 0;
        
        //A string is needed to figure out which symbols need to be destroyed, but they're generated in separate nested for-statements.
        //To fix it, we generated a totally separate string known as winningSlots for each slot.
        string[] winningSlots = new string[15];
        
        //We use a complicated conditional to determine if the line is a winner, if it is, we adjust the payout accordingly.
        foreach (LineInfo lineInfo in linesInfo.lineInfo)
        {
            if (lineInfo.winningValue > 0)
                winnings += lineInfo.winningValue;
            
            if (lineInfo.winner)
            {
                if (!displayWinningEffects)
                    displayWinningEffects = true;
                
                for (int subID = 0; subID < lineInfo.winningIconIDs.Length; subID++)
                {
                    // For fromRight, subID counts from reel 4, so the cell is (4 − subID) * 3 +
                    // row = 12 − inSet + row. E.g. subID 1, row 2 gives 11, which is reel 3, row
                    // 2.
                    int inSet = subID * 3;
                    
                    if (payoutOrder == PayoutOrder.fromLeft)
                    {
                        // Row 0 is the top slot, slot 2, hence slotOrder.Length − 1 − row.
                        reelInfo[subID].slotOrder[reelInfo[subID].slotOrder.Length - 1 - lineInfo.winningIconIDs[subID]].canAnimate = true;
                        winningSlots[subID * 3 + lineInfo.winningIconIDs[subID]] = "Destroy";   
                    }
                    
                    //some random wizard mathematics, potentially optimized, FIND OUT
                    if (payoutOrder == PayoutOrder.fromRight)
                    {
                        reelInfo[4 - subID].slotOrder[reelInfo[4 - subID].slotOrder.Length - 1 - lineInfo.winningIconIDs[subID]].canAnimate = true;
                        winningSlots[12 - inSet + lineInfo.winningIconIDs[subID]] = "Destroy";   
                    }
                }
                
                // Cleared so these cells are not flagged again.
                lineInfo.winningIconIDs = new int[0];
            }
        }
        
        bool destroySymbols = false;
        // A win starts a cascade; otherwise the spin ends right away.
        if (winnings > 0)
        {
            AddCoins(winnings, true);
            winnings = 0;
            destroySymbols = true;
        }
        
        //All the icons here are "animated", but only ones in 3x3 actually play animations during a win.
        for (int r = 0; r < reelInfo.Length; r++)
        {
            StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length - 1));
            StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length - 2));
            StartCoroutine(CheckForAnimatedIcons(r, reelInfo[r].slotOrder.Length - 3));
        }
        
        UpdateText();
        
        for (int r = 0; r < 5; r++)
        {
            for (int n = 0; n < 3; n++)
            {
                //Uh-oh, that symbol is a goner.
                if (winningSlots[r * 3 + n] == "Destroy")
                    StartCoroutine(ExplodeSymbol(r, n));
            }
        }
        
        if (!destroySymbols)
            EndSpin();
        
        // Cleared before the first yield, so Update starts this coroutine only once per landing.
        spinning = false;
        
        // 1.1 s outlasts the 1 s in ExplodeSymbol, so destroyed symbols already compare equal to
        // null in the refill below.
        if (destroySymbols)
        {
            //As with the animation timer (CheckForAnimatedIcons), we have to stop the phaze for both win events (PayoutInfo/line visuals).
            yield return new WaitForSeconds(1.1f);
            DisableAllVisuals();
        }
        
        // Compacts each reel downwards. Surviving sprites keep falling under gravity, so only
        // their references and IDs move to lower slots, and new symbols spawn into the slots left
        // above.
        for (int r = 0; r < 5; r++)
        {
            for (int n = 0; n < 3; n++)
            {
                //Atone to your sins.
                reelInfo[r].slotOrder[n].canAnimate = false;
                reelInfo[r].slotOrder[n].animating = false;
                // Three fresh IDs per cell, carried in a Vector3; only the ones a branch needs are
                // used.
                Vector3 newSymbols = new Vector3(GenerateNewID(), GenerateNewID(), GenerateNewID());
                
                //Ok first we grab the first symbol and check if it isn't active.
                if (n == 0)
                    if (reelInfo[r].slotOrder[0].sprite == null)
                    {
                        //Grab the next symbol, if it aint there...
                        if (reelInfo[r].slotOrder[1].sprite == null)
                        {
                            //Grab the third symbol, if it aint there either, this HIDEOUS FORMULA SUCKS WIZZARD AND HAS NONE OF MY CODE IN IT ANYMORE.
                            if (reelInfo[r].slotOrder[2].sprite == null)
                            {
                                reelInfo[r].slotOrder[0].ID = (int)newSymbols.x;
                                reelInfo[r].slotOrder[1].ID = (int)newSymbols.y;
                                reelInfo[r].slotOrder[2].ID = (int)newSymbols.z;
                                SpawnSymbol(r, 0);
                                SpawnSymbol(r, 1);
                                SpawnSymbol(r, 2);
                                continue;
                            }
                            
                            //If the third symbol does exist, we generate a new part of the new designer equation.
                            //This equation is so redundant and bad, but SHOOPERS you win some magnitude of money.
                            else if (reelInfo[r].slotOrder[2].sprite != null)
                            {
                                // Only slot 2 survives, so it moves to slot 0 and slots 1 and 2
                                // are spawned fresh.
                                reelInfo[r].slotOrder[0].sprite = reelInfo[r].slotOrder[2].sprite;
                                reelInfo[r].slotOrder[0].ID = reelInfo[r].slotOrder[2].ID;
                                
                                reelInfo[r].slotOrder[2].sprite = null;
                                reelInfo[r].slotOrder[1].ID = (int)newSymbols.y;
                                reelInfo[r].slotOrder[2].ID = (int)newSymbols.z;
                                SpawnSymbol(r, 1);
                                SpawnSymbol(r, 2);
                                continue;
                            }
                        }
                        
                        //Then it's just the second symbol existing.
                        else if (reelInfo[r].slotOrder[1].sprite != null)
                        {
                            // Slot 1 survives, so it moves to slot 0 and leaves slot 1 empty for
                            // the n == 1 pass.
                            reelInfo[r].slotOrder[0].sprite = reelInfo[r].slotOrder[1].sprite;
                            reelInfo[r].slotOrder[0].ID = reelInfo[r].slotOrder[1].ID;
                            
                            reelInfo[r].slotOrder[1].sprite = null;
                            continue;
                        }
                    }
                
                //First we grab the second symbol and check if it isn't active.
                if (n == 1)
                    if (reelInfo[r].slotOrder[1].sprite == null)
                    {
                        //Then check if the third symbol exists.
                        if (reelInfo[r].slotOrder[2].sprite == null)
                        {
                            reelInfo[r].slotOrder[1].ID = (int)newSymbols.y;
                            reelInfo[r].slotOrder[2].ID = (int)newSymbols.z;
                            SpawnSymbol(r, 1);
                            SpawnSymbol(r, 2);
                            continue;
                        }
                        
                        //If the third symbol does exist, we generate a new part of the new designer equation.
                        //"Concate branching if-else statements" this equation sucks. HIDEOUS DESIGN PATTTERN TO ANIMATE SYMBOLS.
                        else if (reelInfo[r].slotOrder[2].sprite != null)
                        {
                            // Slot 2 moves down to slot 1 and a new symbol spawns at slot 2.
                            reelInfo[r].slotOrder[1].sprite = reelInfo[r].slotOrder[2].sprite;
                            reelInfo[r].slotOrder[1].ID = reelInfo[r].slotOrder[2].ID;
                            
                            reelInfo[r].slotOrder[2].sprite = null;
                            reelInfo[r].slotOrder[2].ID = (int)newSymbols.z;
                            SpawnSymbol(r, 2);
                            continue;
                        }
                    }
                
                //First we grab the thrid symbol and check if it isn't active.
                if (n == 2)
                {
                    if (reelInfo[r].slotOrder[2].sprite == null)
                    {
                        reelInfo[r].slotOrder[2].ID = (int)newSymbols.z;
                        SpawnSymbol(r, 2);
                    }
                    
                    //This bugs out the second element specifically for some reason...
                    if (r == 4)
                    {
                        // After the last cell of reel 4, a cascade waits 1 s for the new symbols,
                        // re-reads faceIcons without drawing, recomputes the payout and sets
                        // spinning. Update then runs this again on the next landing, and the cycle
                        // repeats until a drop brings no win, which calls EndSpin.
                        if (destroySymbols)
                        {
                            yield return new WaitForSeconds(1);
                            // totalPayout restarts for each cascade round.
                            totalPayout = 0;
                                
                            PopulateFaceIcons(false);
                            CalculatePayout();
                                
                            spinning = true;
                            destroySymbols = false;
                        }
                    }
                }
                
                // Waits one frame per cell.
                yield return new WaitForSeconds(0);
            }
        }
    }

    //Spawn symbol, any symbol.
    void SpawnSymbol(int r, int s)
    {
        //Generating symbol icons and corresponding audio tracks.
        GameObject spriteObject = new GameObject();
        spriteObject.AddComponent("AudioSource");
        spriteObject.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
        // Unity priorities run from 0 (highest) to 256, so these sounds give way first.
        spriteObject.GetComponent<AudioSource>().priority = 200;
        spriteObject.AddComponent("SpriteRenderer");
        reelInfo[r].slotOrder[s].sprite = spriteObject;
        reelInfo[r].slotOrder[s].sprite.name = iconInfo[reelInfo[r].slotOrder[s].ID].Name;
        
        //Standard physics stuff here.
        reelInfo[r].slotOrder[s].sprite.transform.localScale = new Vector3(iconSize, iconSize, 1);
        spriteObject.AddComponent("Rigidbody2D");
        // A gravity scale of 15 and a locked rotation make symbols drop fast and stack upright on
        // their BoxCollider2D.
        spriteObject.GetComponent<Rigidbody2D>().gravityScale = 15;
        spriteObject.GetComponent<Rigidbody2D>().fixedAngle = true;
        reelInfo[r].slotOrder[s].collided = false;
        
        if (iconInfo.Length > 0)
        {
            reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[reelInfo[r].slotOrder[s].ID].sprite;
            reelInfo[r].slotOrder[s].size = new Vector2(reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().bounds.extents.x * 2, reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().bounds.extents.y * 2);
            //Potentially broken because the axis are messed up, FIND OUT.
            float yPosition = reelInfo[r].slotOrder[s].sprite.GetComponent<SpriteRenderer>().bounds.extents.y / 2 - trapDoors[0].transform.position.y * 1.05f;
            float temp = reelInfo[r].slotOrder[s].size.x * 2.5f;
            // Reels sit 1.05 widths apart, shifted left by 2.5 widths plus 0.65; with width 1,
            // reel 0 is at −3.15 and reel 4 at 1.05. Slots stack 1.25 heights apart above the trap
            // doors, with slot 0 lowest.
            reelInfo[r].slotOrder[s].sprite.transform.position = new Vector3(r * 1.05f * reelInfo[r].slotOrder[s].size.x - temp - 0.65f, yPosition + s * 1.25f * reelInfo[r].slotOrder[s].size.y, 0);
            reelInfo[r].slotOrder[s].sprite.AddComponent("BoxCollider2D");
        }
        
        // Parented so GenerateNewColumns can remove every symbol at once.
        reelInfo[r].slotOrder[s].sprite.transform.parent = currentSymbolBundle.transform;
    }

    //Sync all these together please, haha.
    void EndSpin()
    {
        //If scatters were successfully found, don't permit the player to spin...yet.
        if (tempScatter > 0)
        {
            // The first free spin starts 2 s after landing.
            scatterTimer = 2;
            scattersLeft += tempScatter;
            tempScatter = 0;

            //Scatter audio is needed to let you know you won some bonus spins.
            if (specialAudio)
            {
                if (specialAudio.isPlaying)
                    specialAudio.Stop();

                specialAudio.volume = audioInfo[2].audioVolume / 100;
                specialAudio.PlayOneShot(audioInfo[2].audioClip);
            }
        }
        
        //If the player has no more scatters left, let them play again, sucka.
        if (scattersLeft == 0)
            LightenButtons();

        // Clearing dropping re-enables Spin and bet and line changes.
        dropping = false;
    }

    //This process doesn't really need to be called 24/7, most likely due in part to the next two for statements.
    IEnumerator CheckForAnimatedIcons(int r, int s)
    {
        // Plays the frames once with animatedFramesPerSecond seconds between them. After a full
        // idle pass it restores frame 0, and while spinning it stops on the last frame without
        // waiting.
        SlotInfo info = reelInfo[r].slotOrder[s];

        //If a specific icon in a specific spot exists, and it is the right one...
        if (info.canAnimate && iconInfo[info.ID].spriteAnimation.Length > 0)
        {
            //...for each icon in icon's frames, just simply loop the animation and specifically change the spriteRenderer's sprite over and over like a normal gif.
            for (int n = 0; n < iconInfo[info.ID].spriteAnimation.Length; n++)
            {
                if (iconInfo[info.ID].spriteAnimation[n] != null)
                    if (info.sprite)
                        info.sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[info.ID].spriteAnimation[n];
                
                if (!spinning)
                {
                    //There needs to be a end animation frame to allow for smooth GIF-like transitions. Right now, enjoy the clusterfuck.
                    yield return new WaitForSeconds(iconInfo[info.ID].animatedFramesPerSecond);
                    if (!spinning)
                        if (n == iconInfo[info.ID].spriteAnimation.Length - 1)
                        {
                            if (info.sprite)
                                info.sprite.GetComponent<SpriteRenderer>().sprite = iconInfo[info.ID].spriteAnimation[0];
                            //If we don't switch this off, outside sources can accidentally reanimate this without conditional operations.
                            info.canAnimate = false;
                        }
                }
            }
        }
    }

    //Go invoke text updates on all the information.
    void UpdateText()
    {
        foreach (DisplayInfo info in displayInfo)
            gameObject.SendMessage("Update" + info.functionType.ToString(), info.textObject);
    }

    void UpdateLineCount(TextMesh text)
    {
        text.text = lineCount.ToString();
    }

    void UpdateBetAmount(TextMesh text)
    {
        text.text = betAmounts[currentBet].ToString();
    }
    
    void Lobby()
    {
        Application.LoadLevel("Lobby");
    }

    void PayTable()
    {
        showPayTable = true;
    }

    void UpdateTotalWin(TextMesh text)
    {
        if (totalPayout == 0)
            text.text = string.Empty;
        else
            text.text = totalPayout.ToString();
    }

    void UpdateTotalBet(TextMesh text)
    {
        float totalBet = betAmounts[currentBet] * lineCount;
        text.text = totalBet.ToString();
    }
    
    //Important to make sure the button is actually, well, darkened.
    void DarkenButtons()
    {
        foreach (ButtonInfo info in buttonInfo)
        {
            if (info.functionType != ButtonInfo.FunctionType.PayTable)
                if (info.functionType != ButtonInfo.FunctionType.Lobby)
                    if (info.functionType != ButtonInfo.FunctionType.Settings)
                        if (info.sprite != null)
                            if (info.sprite.GetComponent<SpriteRenderer>().material.color != Color.gray)
                                info.sprite.GetComponent<SpriteRenderer>().material.color = Color.gray;
        }
    }
    
    //And vice versa.
    void LightenButtons()
    {
        foreach (ButtonInfo info in buttonInfo)
        {
            if (info.sprite != null)
                if (info.sprite.GetComponent<SpriteRenderer>().material.color != Color.white)
                    info.sprite.GetComponent<SpriteRenderer>().material.color = Color.white;
        }
    }
    
    /// <summary>
    /// Selects every line and the top bet index, then spins at once, charging lineCount ×
    /// betAmounts[maxBet].
    /// </summary>
    void MaxBet()
    {
        if (!dropping)
        {
            if (!spinning)
            {
                if (scattersLeft == 0)
                {
                    lineCount = linesInfo.lineInfo.Length;
                    currentBet = maxBet;

                    StartCoroutine(Spin(lineCount * betAmounts[currentBet]));
                }
            }
        }
    }
    
    //Order specific textures to render onto their line blocks. Conditional statement should be considered, in case they don't exist.
    void OnGUI()
    {
        for (int i = 0; i < linesInfo.lineInfo.Length; i++)
        {
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.skin.label.fontSize = (int)linesInfo.lineNumberSize;
            
            Vector3 position = camera.WorldToScreenPoint(linesInfo.lineInfo[i].lineBoxPosition);
            // GUI y runs down from the top while screen y runs up from the bottom, hence the flip.
            Vector2 screenPosition = new Vector2(position.x, Screen.height - position.y);
            
            GUI.color = linesInfo.lineInfo[i].thisColor;
            GUI.DrawTexture(new Rect(screenPosition.x - linesInfo.lineBoxSize.x / 2, screenPosition.y - linesInfo.lineBoxSize.y / 2, linesInfo.lineBoxSize.x, linesInfo.lineBoxSize.y), linesInfo.lineBlock);
            
            // Line labels are 1-based.
            int lineNumber = i + 1;
            GUI.color = Color.black;
            GUI.Label(new Rect(screenPosition.x - linesInfo.lineBoxSize.x / 2, screenPosition.y - linesInfo.lineBoxSize.y / 2, linesInfo.lineBoxSize.x, linesInfo.lineBoxSize.y), lineNumber.ToString());
        }
        
        if (showPayTable)
        {
            GUI.color = Color.white;
            // Drawn last so it covers the line boxes; the next mouse click closes it.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), payTableImage);
        }
    }
}
