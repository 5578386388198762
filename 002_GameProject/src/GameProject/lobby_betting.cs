/*
 * Handles the betting popup's buttons, told apart by GameObject name, and keeps the stake in
 * reward_value between 0 and the player's Coins. The stake starts at whichever is smaller, Coins
 * or 1000. left_button resets it to that value, right_button doubles it up to the coins available,
 * and gemble_ok takes it out of Coins and moves it to gemble_total_value. The replay_ok instance
 * restores rullrec.temp_value into the total once a purchase succeeds.
 */
using UnityEngine;

public class lobby_betting : MonoBehaviour {
	public TextMesh reward_value;
	public TextMesh gemble_total_value;
	public GameObject gemble_popup;
	public GameObject active_manager;
	float coins;

	// Use this for initialization
	void Start () {
		coins = PlayerPrefs.GetFloat("Coins");
		if(coins < 1000.0f) {
			// The cast drops the fraction, so 999.7 coins shows as a stake of 999.
			reward_value.text = ((int)coins).ToString();
		} else {
			reward_value.text = "1000";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(this.name == "replay_ok" && rullrec.inapp_success) {
			Debug.Log("inapp event2");
			gemble_popup.SetActive(false);
			rullrec.inapp_success = false;
			gemble_total_value.text = rullrec.temp_value;
		}
	}

	void OnMouseUp() {
		switch(this.name) {
		case "left_button":
			coins = PlayerPrefs.GetFloat("Coins");
			if(coins < 1000.0f) {
				reward_value.text = ((int)coins).ToString();
			} else {
				reward_value.text = "1000";
			}
			break;
		case "right_button":
			coins = PlayerPrefs.GetFloat("Coins");
			// For example, with 3000 coins a stake of 1000 doubles to 2000. The next tap gives
			// 3000, because 4000 would exceed the coins.
			if(coins >= int.Parse(reward_value.text) * 2) {
				reward_value.text = (int.Parse(reward_value.text) * 2).ToString();
			} else {
				reward_value.text = ((int)coins).ToString();
			}
			break;
		case "cancel":
			gemble_popup.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "notice_ok":
			active_manager.SetActive(false);
			gemble_popup.SetActive(true);
			break;
		case "replay_cancel":
			gemble_popup.SetActive(false);
			active_manager.SetActive(true);
			GameObject gemble_manager = GameObject.Find("gemblemanager");
			if(gemble_manager != null) {
				gemble_manager.SetActive(false);
			}
			break;
		case "replay_ok":
			break;
		case "gemble_ok":
			// A stake of "0", which happens when the player has no coins, keeps the popup open and
			// deducts nothing.
			if(reward_value.text != "0") {
				coins = PlayerPrefs.GetFloat("Coins");
				PlayerPrefs.SetFloat("Coins", coins - int.Parse(reward_value.text));
				gemble_total_value.text = reward_value.text;
				gemble_popup.SetActive(false);
				active_manager.SetActive(true);
			}
			break;
		case "GiftBonus":
			if(active_manager.activeSelf == true) {
				active_manager.SetActive(false);
				gemble_popup.SetActive(true);
				coins = PlayerPrefs.GetFloat("Coins");
				if(coins < 1000.0f) {
					reward_value.text = ((int)coins).ToString();
				} else {
					reward_value.text = "1000";
				}
			}
			break;
		default :
			break;
		}
	}
}
