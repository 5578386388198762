/*
 * Closes the bonus game result and credits the win. A click hides the result and bonus game
 * objects, adds the integer in bonus_value to PlayerPrefs coins, refreshes UserData, and resets
 * the shown values to 0 and 3.
 */
using UnityEngine;
using System;

[Serializable]
public class bonus_result_ok1 : MonoBehaviour {
	UserData userData;	
	public TextMesh bonus_value;
	public TextMesh bonus_left;
	public GameObject[] BonusLuckyBox;

	public void Awake () {
		
	}
	
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {

		// This runs every frame, so the seven lucky boxes stay hidden while this object is active.
		// The array needs at least seven entries.
		Debug.Log("start drop");
		BonusLuckyBox[0].SetActive(false);
		BonusLuckyBox[1].SetActive(false);
		BonusLuckyBox[2].SetActive(false);
		BonusLuckyBox[3].SetActive(false);
		BonusLuckyBox[4].SetActive(false);
		BonusLuckyBox[5].SetActive(false);
		BonusLuckyBox[6].SetActive(false);
		
	}
	public void OnMouseUp ()
	{
		Debug.Log("result ok");
		GameObject bonus_result = GameObject.Find("bonus_result");
		bonus_result.SetActive(false);
		GameObject BonusGameManager = GameObject.Find("BonusGameManager");
		BonusGameManager.SetActive(false);
		
		float coin = PlayerPrefs.GetFloat("Coins");
		PlayerPrefs.SetFloat("Coins",coin+int.Parse(bonus_value.text) );
		
		userData = GameObject.Find("UserData(Clone)").GetComponent<UserData>();
		
		if(userData != null) 	userData.GetCoinUpdate();
		
		
		
		
		bonus_value.text = "0";
		bonus_left.text = "3";
	}
	
}
