/*
 * Spins a bonus wheel once per calendar day, and again after a purchase reported through
 * inapp_success, which also triples the prize. TransformRot runs every frame from Update. It turns
 * the wheel 30 degrees per frame for rand_count whole seconds and then snaps it to rotate_z[cnt].
 * One second later it shows reward_coin[cnt + 1] in special_bonus and activates reward_manager. A
 * tap while the wheel is idle opens double_manager.
 */
using UnityEngine;

public class rullrec : MonoBehaviour {
	public GameObject reward_manager;
	public GameObject double_manager;
	/// <summary>
	/// Entries are read at cnt + 1, where cnt is 0–10, so only indices 1–11 are used.
	/// </summary>
	int[] reward_coin = { 3000, 1000, 2000, 1500, 4000, 250, 500, 1750, 1000000, 750, 1250, 2500, 3000 };
	public int[] rotate_z = { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360 };
	float tm;
	int cnt;
	bool start = false;
	public int rand_count;
	public TextMesh special_bonus;
	public static bool inapp_success = false;
	bool isTriple = false;
	public static string temp_value = "0";

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("TripleChance") != (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay)) {
			PlayerPrefs.SetInt("TripleChance", (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay));
			start = true;
			rand_count = Random.Range(2, 4);
			cnt = Random.Range(0, 11);
			// cnt 7 would pay reward_coin[8], which is 1000000. The daily spin changes it to 0,
			// but the purchased spin in Update keeps it.
			if(cnt == 7) {
				cnt = 0;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		TransformRot();
		if(inapp_success) {
			start = true;
			inapp_success = false;
			rand_count = Random.Range(3, 6);
			cnt = Random.Range(0, 11);
			isTriple = true;
		}
	}

	void OnMouseUp() {
		if(start == false) {
			double_manager.SetActive(true);
		}
	}

	void TransformRot() {
		if(start == true) {
			tm += Time.deltaTime;
			if((int)tm <= rand_count) {
				transform.rotation *= Quaternion.Euler(new Vector3(0, 0, 30));
			}
			
			if((int)tm > rand_count) {
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotate_z[cnt]));
				if((int)tm > rand_count + 1) {
					start = false;
					if(isTriple == true) {
						int coins = reward_coin[cnt + 1] * 3;
						special_bonus.text = coins.ToString();
						isTriple = false;
					} else {
						special_bonus.text = reward_coin[cnt + 1].ToString();
					}
					tm = 0;
					cnt = 0;
					reward_manager.SetActive(true);
				}
			}
		}
	}
}
