/*
 * Runs a daily lucky-box reward. Start rolls three candidate amounts, the box replaces reward_type
 * after two seconds, and the first tap picks one amount by weighted chance, shows it in
 * reward_value and stores today's day number under DallyTime. state goes from 0 to 1 after the
 * delay and to 4 on the tap, which blocks any further picks.
 */
using UnityEngine;

public class dally : MonoBehaviour {
	public GameObject reward_obj;
	public GameObject reward_type;
	public GameObject luckybox;
	public GameObject inapp_manager;
	public TextMesh reward_text;
	public TextMesh reward_value;
	public TextMesh reward_text1;
	public TextMesh reward_text2;
	public TextMesh reward_text3;
	public GameObject luckybox1;
	public GameObject luckybox2;
	public GameObject luckybox3;
	int state = 0;
	float tm;

	public AudioSource Audio;
	public AudioClip WINNER;

	// Use this for initialization
	void Start () {
		luckybox.SetActive(false);
		// Random.Range with int arguments excludes the upper bound, so each amount is one of two
		// values: 100 or 200, 200 or 400, and 1000 or 2000.
		reward_text1.text = (Random.Range(1, 3)*100).ToString();
		reward_text2.text = (Random.Range(1, 3)*200).ToString();
		reward_text3.text = (Random.Range(1, 3)*1000).ToString();
	}
	
	// Update is called once per frame
	void Update () {
		if(state == 0) {
			tm += Time.deltaTime;
			if(tm > 2.0f) {
				reward_type.SetActive(false);
				luckybox.SetActive(true);
				state = 1;
				tm = 0;
			}
		}
	}

	void OnMouseUp() {
		if(state > 0 && state < 4) {
			state = 4;
			Debug.Log("click sss");
			Audio.volume = 100.0f;
			Audio.PlayOneShot(WINNER);
			// rand runs from 0 to 99. Values 0–9 (10%) give the largest amount, 10–29 (20%) the
			// middle one, and 30–99 (70%) the smallest.
			int rand = Random.Range(0, 100);
			if(rand < 10) {
				reward_value.text = reward_text3.text;
				luckybox1.SetActive(false);
				reward_obj.SetActive(true);
			} else if(rand < 30) {
				reward_value.text = reward_text2.text;
				luckybox3.SetActive(false);
				reward_obj.SetActive(true);
			} else {
				reward_value.text = reward_text1.text;
				luckybox2.SetActive(false);
				reward_obj.SetActive(true);
			}
			PlayerPrefs.SetInt("DallyTime", (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay));
		}
	}
}
