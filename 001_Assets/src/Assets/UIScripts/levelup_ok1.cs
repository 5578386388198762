/*
 * Awake shows a reward of 1000 coins per UserData level, and Start plays the clip. A click credits
 * that amount to PlayerPrefs coins and hides obj.
 */
using UnityEngine;
using System;

[Serializable]
public class levelup_ok1 : MonoBehaviour {
	UserData userData;	
	public GameObject obj;
	public TextMesh level_up_value;
	public AudioClip BGM;
	public AudioSource Audio;

	public void Awake () {
		
		userData = GameObject.Find("UserData(Clone)").GetComponent<UserData>();
		// For example, level 3 shows 3000.
		level_up_value.text = (userData.level*1000).ToString();
	}
	public void OnMouseUp ()
	{
		float coin = PlayerPrefs.GetFloat("Coins");
		PlayerPrefs.SetFloat("Coins",coin+int.Parse(level_up_value.text) );
		userData.GetCoinUpdate();
		obj.SetActive(false);
	}
	public void Start () {
		Audio.Stop();
		Audio.PlayOneShot (BGM);
	}
	
	// Update is called once per frame
	public void Update () {
		


	}
}
