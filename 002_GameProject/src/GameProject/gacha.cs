/*
 * Drives a coin gacha popup, with each instance's role set by its GameObject name. Tapping
 * CoinGacha opens the popup with the coin animation. The gacha_coin_manager instance swaps that
 * animation for the reward panel after two seconds, and the other buttons close the popup back to
 * active_manager. The gacha_inapp_ok instance does nothing when tapped; it waits for
 * rullrec.inapp_success, then adds 5,000,000 coins and shows the reward.
 */
using UnityEngine;

public class gacha : MonoBehaviour {
	public GameObject gacha_popup;
	public GameObject active_manager;
	public GameObject reward_manager;
	public GameObject gacha_coin_manager;
	public TextMesh reward_value;
	int state = 0;
	float tm;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(this.name == "gacha_coin_manager") {
			tm += Time.deltaTime;
			if(tm > 2.0f) {
				// tm is reset before this object hides itself, so the two-second timer starts from
				// zero the next time CoinGacha shows it.
				tm = 0;
				gacha_coin_manager.SetActive(false);
				reward_manager.SetActive(true);
			}
		} else if(this.name == "gacha_inapp_ok" && rullrec.inapp_success) {
			// COIN UPDATE 
			float coins = PlayerPrefs.GetFloat("Coins");
			PlayerPrefs.SetFloat("Coins", coins + 5000000);
			reward_value.text = "5,000,000 $";

			gacha_popup.SetActive(false);
			reward_manager.SetActive(true);
			rullrec.inapp_success = false;
		}

	}

	void OnMouseUp() {
		switch(this.name) {
		case "gacha_box1":
		case "gacha_box2":
		case "gacha_box3":
			gacha_popup.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "CoinGacha":
			if(active_manager.activeSelf == true) {
				gacha_popup.SetActive(true);
				active_manager.SetActive(false);
				reward_manager.SetActive(false);
				gacha_coin_manager.SetActive(true);
				tm = 0.0f;
			}
			break;
		case "gacha_cancel":
			gacha_popup.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "gacha_inapp_cancel":
			gacha_popup.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "gacha_reward_ok":
			gacha_popup.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "gacha_inapp_ok":
			break;
		}
	}
}
