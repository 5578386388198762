/*
 * Handles clicks on bonus screen objects: it toggles between the reward panel and the slot icon,
 * pays out a special bonus, or spends one Candy for 1000 coins. Coins and Candy are kept in
 * PlayerPrefs, and after each payout the UserData instance is asked to refresh its coins. The
 * candy branch also stores when the next bonus is due, under BonusTime1.
 */
using UnityEngine;
using System;

[Serializable]
public class bonus_ok : MonoBehaviour {
	UserData userData;
	public TextMesh bonus_time;
	public GameObject reward_manager;
	public GameObject slot_icon;
	public AudioClip Button_click;
	public AudioSource Audio;
	public TextMesh special_bonus;
	public GameObject buy_manager;
	public void Awake () {
		
	}
	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	public void OnMouseUp ()
	{
		// The same script sits on several objects, and the clicked object's own name picks the
		// action.
		if(this.name == "SpecialBonus") {
			if(slot_icon.active == true)
			{
				slot_icon.SetActive(false);
				reward_manager.SetActive(true);
			}
		} else if(this.name == "rullrec_bg") {
			reward_manager.SetActive(false);
			slot_icon.SetActive(true);
		} else if(this.name == "s_ok") {
			Debug.Log("result ok");
			Audio.PlayOneShot(Button_click);
			// This exact text opens the buy panel instead of paying. Any other text goes to
			// int.Parse as the coin amount, so it must be a whole number.
			if(special_bonus.text == "1000 coins need")
			{
				reward_manager.SetActive(false);
				buy_manager.SetActive(true);
				GameObject rullrec_manager = GameObject.Find("rullrec_manager");
				rullrec_manager.SetActive(false);
			}
			else
			{
				float coin = PlayerPrefs.GetFloat("Coins");
				PlayerPrefs.SetFloat("Coins",coin+int.Parse(special_bonus.text) );

				userData = GameObject.Find("UserData(Clone)").GetComponent<UserData>();
				if(userData != null) 	userData.GetCoinUpdate();
				reward_manager.SetActive(false);
			}
		
		} else {
			// Any other object name lands here. With Candy above zero, one Candy is spent for 1000
			// coins; otherwise the panels just swap back.
			int candy = PlayerPrefs.GetInt("Candy");
			if(candy > 0)
			{
				PlayerPrefs.SetInt("Candy",candy-1);
				Audio.PlayOneShot(Button_click);
				GameObject.Find("bonus_collect").SetActive(false);
				
				float coin = PlayerPrefs.GetFloat("Coins");
				PlayerPrefs.SetFloat("Coins",coin+1000);

				userData = GameObject.Find("UserData(Clone)").GetComponent<UserData>();
				if(userData != null) 	userData.GetCoinUpdate();
				TextMesh text = GameObject.Find("lobby_state").GetComponent<TextMesh>();
				if(text != null) text.text = "1";
				reward_manager.SetActive(false);
				slot_icon.SetActive(true);
				// Ticks count 100-nanosecond steps, so this string is the local time one hour from
				// now in that unit.
				bonus_time.text = DateTime.Now.AddMinutes (60).Ticks.ToString ();
				PlayerPrefs.SetString("BonusTime1",bonus_time.text);
			}
			else
			{
				Audio.PlayOneShot(Button_click);
				reward_manager.SetActive(false);
				slot_icon.SetActive(true);
			}
		}
		
	}
	
}
