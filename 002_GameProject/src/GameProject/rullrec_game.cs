/*
 * Runs a wheel driven by start_text, which holds a state code. At "1" it picks the spin length and
 * stop position, plays Effect and moves to "2". At "2" it spins every frame until rand_count whole
 * seconds pass, then adds line_text times reward_coin[cnt + 1] to Coins, sets start_text to "0"
 * and temp_state to "1", and plays Reward.
 */
using UnityEngine;

public class rullrec_game : MonoBehaviour {
	int[] reward_coin = { 3000, 1000, 2000, 1500, 4000, 250, 500, 1750, 1000000, 750, 1250, 2500, 3000 };
	public int[] rotate_z = { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360 };
	float tm;
	int cnt;
	bool start = false;
	public int rand_count;
	public TextMesh special_bonus;
	public TextMesh start_text;
	public TextMesh line_text;
	public TextMesh temp_state;
	public AudioClip Effect;
	public AudioClip Reward;
	public AudioSource Audio;
	public int spin_count = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch(start_text.text) {
		case "1":
			rand_count = Random.Range(2, 4);
			cnt = Random.Range(0, 11);
			// During the first five spins, cnt 7, which would pay the 1000000 entry, is changed to
			// 0. From the sixth spin on it can be kept.
			if(spin_count < 5 && cnt == 7) {
				cnt = 0;
			}
			start_text.text = "2";
			Audio.PlayOneShot(Effect);
			spin_count ++;
			break;
		case "2":
			TransformRot();
			break;
		default:
			break;
		}
	}

	void OnMouseUp() {
	}

	void TransformRot() {
			tm += Time.deltaTime;
			if((int)tm <= rand_count) {
				transform.rotation *= Quaternion.Euler(new Vector3(0, 0, 30));
			}
			
			if((int)tm > rand_count) {
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotate_z[cnt]));
				// For example, line_text "5" with cnt 2 pays 5 × reward_coin[3] = 5 × 1500 = 7500.
				special_bonus.text = (int.Parse(line_text.text) * reward_coin[cnt + 1]).ToString();

				float coins = PlayerPrefs.GetFloat("Coins");
				PlayerPrefs.SetFloat("Coins", coins + int.Parse(special_bonus.text));

				tm = 0;
				cnt = 0;
				start_text.text = "0";
				temp_state.text = "1";
				Audio.Stop();
				Audio.PlayOneShot(Reward);
			}
	}
}
