using UnityEngine;
using System.Collections;
using System.Collections.Generic;



[System.Serializable]
[ExecuteInEditMode]
public class Lobby : MonoBehaviour {
	
	public TextMesh BonusTime1;
	// Skin for buttons and menus
	public GUISkin menuSkin;

	// GameObject to store user profile details
	public GameObject userData;
	public GameObject loading;
	// Array of slot data which stores information on all slots and respective levels
	public LevelInfo[] slotData;

	// Button size for the slot icons and pagination
	public Vector2 buttonSize;

	// Textures for pagination (locked icon, left arrow, with arrow)
    public Texture lockTexture;
	public Texture leftTexture;
	public Texture rightTexture;
	public Texture start;
	// Lock icon size and offset within locked slot icon
	public Vector2 lockSize;
	public Vector2 lockOffset;

	// Texts to show amount of coins and level
	public TextMesh cointext;
	public TextMesh leveltext;
	public TextMesh bonustext1;
	public SpriteRenderer expbar;
	  TextMesh coin;

	 public GameObject bonus_collect1;
	  public GameObject bonus_coin;
		 		
	// Int to store the current page number (used for determining which slots to show)
	int menuNumber = 0;

	// Float to store the number of pixels that the pagination should move to
	float pageOffset = 0.0f;

	// Float to store the total number of pages currently available
	float pageNumber = 0.0f;
	
	  	public GameObject fun_manager;
	  	public GameObject slot_icon_manager;
	  	public GameObject bigsale_manager;
	  	public GameObject fullsale_manager;
	  	public GameObject notice_manager;
	  	public GameObject candy_event_manager;
	  	public GameObject rullrec_manager;
	  	
	public int icon_width;
    public int icon_height;
	UserData userProfile;
	public Texture slot_icon_bg;
	int slot_icon_start_x;
	int now_pos_x;
	string scene_name;
	public TextMesh lobby_state;
	public TextMesh candy_text;
	
	float bonus_time_cnt;
	public virtual void Awake () {

		slot_icon_start_x=20;
	}

	// Use this for initialization
public virtual	IEnumerator Start () {
	
	Screen.SetResolution(Screen.width,Screen.height, true);
	yield return new WaitForSeconds (0.1F);
	
	
		GameObject data = null; // reset data to null
// An existing UserData is reused so returning to the lobby does not create a second profile
// object.
if( GameObject.Find("UserData(Clone)" ))
{
    data = GameObject.Find("UserData(Clone)" );
}

		if (data == null)
		{
		  Vector3 position = new Vector3( 0, 0, -9 );
    		// instantiate object usersdata on loading on lobby so the details can be displayed
    			   Instantiate ( userData, position, transform.rotation );
		}
		
		
		// retrieve the coins details
		coin = GameObject.Find ("Coins").GetComponent<TextMesh>();

		// Update the text transform fot the coins
		cointext.text = coin.text;

		// retrieve the level details
		TextMesh level =  GameObject.Find ("Level").GetComponent<TextMesh>();

		// Update the text for the user's level
		leveltext.text = level.text;
		
	// retrieve the Exp details
		SpriteRenderer exp =  GameObject.Find ("Exp Bar").GetComponent<SpriteRenderer>();
	Vector3 expScale = expbar.transform.localScale;
	// The lobby bar uses a fifth of the profile bar's x scale.
	expScale.x = exp.transform.localScale.x / 5;
	expbar.transform.localScale = expScale;
		
		
		
		bonus_collect1.SetActive(false);
		
		BonusTime1.text=	PlayerPrefs.GetString("BonusTime1", "0");
		// find the User profile
		userProfile=GameObject.Find("UserData(Clone)").GetComponent<UserData>();
		
		slot_icon_start_x=20;
		candy_text.text=PlayerPrefs.GetInt("Candy").ToString();
		
		if(PlayerPrefs.GetString("CandyEvent")=="1")
		{
		candy_event_manager.SetActive(true);
		}
		
		// Ticks / TicksPerDay is a whole day count since 1 January of year 1, so the Dally scene
		// loads only when the stored day differs from today.
		if(PlayerPrefs.GetInt("DallyTime") != (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay))
		{
		Application.LoadLevel("Dally");
		}
		else
		{
			// The TripleChance day check comes first; the FunCheck panel is considered only once
			// it has been shown today.
			if(PlayerPrefs.GetInt("TripleChance") != (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay))
			{
				slot_icon_manager.SetActive(false);
				rullrec_manager.SetActive(true);
			}
			else if( PlayerPrefs.GetInt("FunCheck")==0)
			{
				
				if( PlayerPrefs.GetInt("Level") >1)
				{
					slot_icon_manager.SetActive(false);
					fun_manager.SetActive(true);
				}
			}
		}
		
	}
	
	// Update method which waits for input from the user - used for navigating the menu system
public virtual	void Update(){
	// BonusTime1 holds an absolute DateTime tick count; once now passes it, the collect button
	// replaces the countdown.
	long bonus_time_1= long.Parse(BonusTime1.text);
		if (coin !=null) {
			cointext.text =coin.text;
				// Update the text for the user's level
		
		leveltext.text = PlayerPrefs.GetInt("Level").ToString();
		  
		}
		
		if(System.DateTime.Now.Ticks > bonus_time_1)
		{
		bonus_collect1.SetActive(true);
		bonus_coin.SetActive(false);
		}
		else
		{
				bonus_collect1.SetActive(false);
				bonus_coin.SetActive(true);
			// Remaining ticks become seconds, then minutes, then hours, e.g. 9000 s left gives 150
			// min, shown as "2 h 30 m 0 s".
			bonustext1.text=(	System.Math.Max(0, (bonus_time_1- System.DateTime.Now.Ticks) / System.TimeSpan.TicksPerSecond / 60) / 60) + " h " ;
			
			bonustext1.text=bonustext1.text +  (System.Math.Max(0, (bonus_time_1- System.DateTime.Now.Ticks) / System.TimeSpan.TicksPerSecond / 60) % 60) + " m ";
				bonustext1.text=bonustext1.text + (System.Math.Max(0, (bonus_time_1- System.DateTime.Now.Ticks) / System.TimeSpan.TicksPerSecond ) % 60) + " s ";
		}
		// if the user profile is created
		if(userProfile !=null)
		{
			// Update coin amount
			userProfile.GetCoinUpdate();
		}
		
		
		if(Input.GetMouseButtonDown(0)){
			now_pos_x=(int)Input.mousePosition.x;
		}
		
		if(Input.GetMouseButton(0)){
			// Past -(slotData.Length * 150) the strip may only be dragged right, so it cannot
			// scroll further left.
			if( slot_icon_start_x > -(slotData.Length  * 150)  )
			{
			slot_icon_start_x=(int)(slot_icon_start_x +(Input.mousePosition.x -now_pos_x)); 
			}
			else
			{
				if( Input.mousePosition.x > now_pos_x)
					slot_icon_start_x=(int)(slot_icon_start_x +(Input.mousePosition.x -now_pos_x)); 
			}
		}
		
		// The left edge never moves right of 20 px.
		if(slot_icon_start_x > 20 )
		{
		slot_icon_start_x=20;
		}
		
		// lobby_state works as a refresh flag: any value other than "0" reloads candy and exp
		// once, then is reset.
		if(lobby_state.text !="0")
		{
		candy_text.text=PlayerPrefs.GetInt("Candy").ToString();
		lobby_state.text="0";
		
			// if the user profile is created
		if(userProfile !=null)
		{
			// Stat details
			userProfile.GetExpUpdate();
			
		}
		}
		
	
	}
	



	/// <summary>
	/// Loads the stored scene after a short delay.
	/// </summary>
	public virtual IEnumerator LoadScene()
	{
		Debug.Log("로딩시작 ");
	 yield return new WaitForSeconds (1);
	  Application.LoadLevel(scene_name);
	}
	// Method that runs every frame that rendering is performed, magic method
 public virtual void OnGUI(){
	
		// apply the skin to the GUI elements
		GUI.skin = menuSkin;
			int x_icon =0;
		Rect Slot_Icon;
		Rect lock_Icon;
        	// Only display slot icons if there is at least one slot available
		if(slotData.Length > 0){
		
			
			for (int i = 0; i < slotData.Length; i++) {
				
				

				// Icons sit icon_width + 20 px apart and are centred vertically on the screen.
				x_icon = i  * (icon_width + 20);
				Slot_Icon = new Rect ((slot_icon_start_x )+ x_icon, (Screen.height / 2) -(icon_height / 2), icon_width, icon_height);

				// Only show icons if the associate texture has been assigned
				
				if ( slotData[i].Icon) {
					GUI.DrawTexture (Slot_Icon, slotData[i].Icon);

					// If the mouse is clicked and the cursor is within the bounds of the icon, load the level
					if(Input.GetMouseButtonUp(0) && Slot_Icon.Contains(Event.current.mousePosition)){
						if(slotData[i].levelToUnlock <= PlayerPrefs.GetInt("Level")){
			
							// An icon named ComingSoonLogo never loads a scene, even when
							// unlocked.
							if(slotData[i].Icon.name !="ComingSoonLogo")
							{
							this.gameObject.SetActive(false);
							loading.SetActive(true);
						
							Application.LoadLevel(slotData[i].sceneName);
							Debug.Log("씬로딩");
								
							// Leaving the loop stops drawing the remaining icons once a scene load
							// has started.
							break;
							}
						}
					}

					if(slotData[i].levelToUnlock > PlayerPrefs.GetInt("Level") ){
						lock_Icon = Slot_Icon;
						// The lock is drawn at the icon's bottom-left corner, lockSize in size.
						lock_Icon.y = lock_Icon.y +(icon_height - lockSize.y);
						lock_Icon.width = lockSize.x;
						lock_Icon.height = lockSize.y;
						GUI.DrawTexture(lock_Icon, lockTexture);
					}

				}
			}


		}
	}
}
