/*
 * Routes taps on lobby buttons and popups, told apart by their GameObject name, either to show or
 * hide three panels or to start a store purchase through AndroidManager.Instance.Buy. Update
 * checks the static rullrec.inapp_success flag every frame for a completed purchase. Only the
 * instance named fullsale_button acts on it: it adds coins, sets level and experience values in
 * PlayerPrefs, writes a state code into LobbyState and clears the flag so the grant happens once.
 */
using UnityEngine;

public class charge_buy : MonoBehaviour {
	public GameObject buycoin_manager;
	public GameObject close_manager;
	public GameObject active_manager;
	public TextMesh LobbyState;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// rullrec, dally_ok, gacha and lobby_betting also read and clear this same static flag, so
		// whichever matching script runs first in a frame takes the purchase result.
		if(this.name == "fullsale_button" && rullrec.inapp_success) {
			float coins = PlayerPrefs.GetFloat("Coins");
			PlayerPrefs.SetFloat("Coins", coins + 10000000);
			PlayerPrefs.SetInt("Level", 20);
			PlayerPrefs.SetFloat("Experience", 1600000);
			PlayerPrefs.SetFloat("LastLevelExperience", 1600000);
			PlayerPrefs.SetFloat("ExperienceToLevel", 6400000);
			LobbyState.text = "2";
			rullrec.inapp_success = false;
		}
	}

	void OnMouseUp() {
		switch(this.name) {
		case "charge_buy":
			// The charge_buy and vip_icon buttons open the coin shop only while close_manager is
			// showing, so taps made while another panel is up do nothing.
			if(close_manager.activeSelf == true) {
				close_manager.SetActive(false);
				buycoin_manager.SetActive(true);
			}
			break;
		case "buy_game":
			close_manager.SetActive(false);
			buycoin_manager.SetActive(true);
			break;
		case "setting":
			buycoin_manager.SetActive(true);
			close_manager.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "auto_stop":
			buycoin_manager.SetActive(false);
			close_manager.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "freecoin":
			if(close_manager.activeSelf == true) {
				Application.LoadLevel("CandySpin");
			}
			break;
		case "buycoin_bg":
			buycoin_manager.SetActive(false);
			close_manager.SetActive(true);
			break;
		case "bigsale_manager":
			close_manager.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "fullsale_manager":
			close_manager.SetActive(false);
			active_manager.SetActive(true);
			break;
		case "sale_bg":
			buycoin_manager.SetActive(false);
			close_manager.SetActive(true);
			break;
		case "vip_bg":
			buycoin_manager.SetActive(false);
			close_manager.SetActive(true);
			break;
		case "vip_icon":
			if(close_manager.activeSelf == true) {
				close_manager.SetActive(false);
				buycoin_manager.SetActive(true);
			}
			break;
		case "vip_join":
			buycoin_manager.SetActive(false);
			close_manager.SetActive(true);
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalvito.viphawaii");
			break;
		case "buycoin_button":
			TextMesh state = GameObject.Find("buycoin_text").GetComponent<TextMesh>();
			// The SKU suffix is one more than the number shown in buycoin_text: text "2" gives a
			// suffix of 3. int.Parse throws if that text is not a plain integer.
			string SKU = "newyork_" + (int.Parse(state.text) + 1);
			Debug.Log(SKU);
			AndroidManager.Instance.Buy(SKU);
			break;
		case "sale_button":
			Debug.Log("buy_sale_charge22");
			AndroidManager.Instance.Buy("newyork_sale");
			break;
		case "bigsale_button":
			Debug.Log("big_sale_charge");
			AndroidManager.Instance.Buy("newyork_bigsale");
			break;
		case "fullsale_button":
			Debug.Log("full_sale_charge");
			AndroidManager.Instance.Buy("newyork_fullsale");
			break;
		}
	}
}
