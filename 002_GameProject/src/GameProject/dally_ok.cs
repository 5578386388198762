/*
 * Credits the amount shown in reward_value to the Coins value in PlayerPrefs and returns to the
 * Lobby scene. The ok button credits it at once and cancel leaves without crediting. The inapp_ok
 * button only starts a purchase; the credit happens later, in Update, once rullrec.inapp_success
 * turns true.
 */
using UnityEngine;

public class dally_ok : MonoBehaviour {
	public TextMesh reward_value;
	public GameObject reward_obj;
	public AudioClip Button_click;
	public AudioSource Audio;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(this.name == "inapp_ok" && rullrec.inapp_success) {
			Debug.Log("inapp event1");
			Audio.PlayOneShot(Button_click);
			float coins = PlayerPrefs.GetFloat("Coins");
			PlayerPrefs.SetFloat("Coins", coins + int.Parse(reward_value.text));
			reward_obj.SetActive(false);
			rullrec.inapp_success = false;
			Application.LoadLevel("Lobby");
		}
	}

	void OnMouseUp() {
		if(this.name == "inapp_ok") {
			AndroidManager.Instance.Buy("newyork_daily");
		} else if(this.name == "ok") {
			// Coins Update .
			Audio.PlayOneShot(Button_click);
			float coins = PlayerPrefs.GetFloat("Coins");
			PlayerPrefs.SetFloat("Coins", coins + int.Parse(reward_value.text));
			reward_obj.SetActive(false);
			Application.LoadLevel("Lobby");
		} else if(this.name == "cancel") {
			reward_obj.SetActive(false);
			Application.LoadLevel("Lobby");
		}
	}
}
