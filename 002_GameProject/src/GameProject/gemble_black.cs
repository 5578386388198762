/*
 * A double-or-nothing gamble on the black card. A tap wins six times in ten: it shows Black,
 * doubles the number in Value and copies it to rullrec.temp_value. A loss shows Red and sets Value
 * to "0". Once the result has stayed up long enough, Update hides both cards. On a loss it then
 * reshows SlotIcon, or deactivates the gemblemanager object if no SlotIcon is assigned.
 */
using UnityEngine;

public class gemble_black : MonoBehaviour {
	public GameObject Red;
	public GameObject Black;
	public GameObject SlotIcon;
	public TextMesh Value;
	bool waitTime = false;
	long oldTime;
	public AudioSource Audio;
	public AudioClip Button_click;

	// Use this for initialization
	void Start () {
		rullrec.temp_value = Value.text;
	}
	
	// Update is called once per frame
	void Update () {
		if(waitTime == true) {
			long nowTime = System.DateTime.Now.Ticks;
			// Integer division of the tick difference by TicksPerSecond makes "> 1" true only
			// after two whole seconds have passed.
			if((nowTime - oldTime) / System.TimeSpan.TicksPerSecond > 1) {
				waitTime = false;
				Red.SetActive(false);
				Black.SetActive(false);
				if(Value.text == "0") {
					if(SlotIcon != null) {
						if(SlotIcon.activeSelf == false) {
							SlotIcon.SetActive(true);
						}
					} else {
						GameObject gemble_manager = GameObject.Find("gemblemanager");
						gemble_manager.SetActive(false);
					}
				}
			}
		}
	}

	void OnMouseUp() {
		Audio.volume = 100.0f;
		Audio.PlayOneShot(Button_click);
		// Random.Range(0, 10) gives 0–9. The roll and the click sound happen even when a tap comes
		// during the wait and is ignored.
		int rand = Random.Range(0, 10);
		if(waitTime == false) {
			if(rand < 6) {
				Red.SetActive(false);
				Black.SetActive(true);
				Value.text = (int.Parse(Value.text) * 2).ToString();
				rullrec.temp_value = Value.text;
			} else {
				Red.SetActive(true);
				Black.SetActive(false);
				Value.text = "0";
			}
			oldTime = System.DateTime.Now.Ticks;
			waitTime = true;
		}
	}
}
