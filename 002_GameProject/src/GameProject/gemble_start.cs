using UnityEngine;

public class gemble_start : MonoBehaviour {
	public GameObject gemble;
	public TextMesh win_value;
	public TextMesh gemble_value;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUp() {
		gemble.SetActive(true);
		// Moves the win into the gamble stake and blanks the win label so the amount is not shown
		// twice.
		gemble_value.text = win_value.text;
		win_value.text = string.Empty;
	}
}
