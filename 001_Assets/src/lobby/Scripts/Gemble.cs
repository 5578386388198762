/*
 * Each frame, shows double and quadruple the amount in Gemble_value. On click, it plays a sound,
 * hides the "gemblemanager" object, adds the amount to the saved Coins total, refreshes the user
 * data coin display and reshows SlotIcon.
 */
using UnityEngine;


[System.Serializable]
public class Gemble : MonoBehaviour {
	 public TextMesh Gemble_win2;
     public TextMesh Gemble_win4;
	public TextMesh Gemble_value;
    public GameObject SlotIcon;
    public AudioClip Button_click;
    public AudioSource Audio;
    
    private int InitCoins;
    
    public virtual void Start(){
	InitCoins=int.Parse(Gemble_value.text);
   }
	
public virtual	void Update () {
		// The value text must parse as an int, or this throws every frame; for example, "50" shows
		// "$100" here and "$200" below.
		Gemble_win2.text = "$" + (int.Parse(Gemble_value.text) * 2).ToString();
		Gemble_win4.text = "$" + (int.Parse(Gemble_value.text) * 4).ToString();
		
	}
	
	public virtual	void OnMouseUp(){
     Debug.Log ("result ok");
  	 Audio.PlayOneShot(Button_click);
  	GameObject gemblemanager=GameObject.Find("gemblemanager");
  	gemblemanager.SetActive(false);
  	float coins =PlayerPrefs.GetFloat("Coins");
  // Coins is saved as a float, so the int amount is added to it as a float.
  PlayerPrefs.SetFloat("Coins", coins+int.Parse(Gemble_value.text));
  	
  	UserData userdata=GameObject.Find("UserData(Clone)").GetComponent<UserData>();
if(userdata != null)
{
        userdata.GetCoinUpdate();
}

if(SlotIcon!=null && SlotIcon.activeSelf==false)
{
SlotIcon.SetActive(true);
}
}
	



}
