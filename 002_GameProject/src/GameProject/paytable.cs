using UnityEngine;

public class paytable : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseUp() {
		// Any tap closes the paytable, so other code must reactivate it.
		this.gameObject.SetActive(false);
	}
}
