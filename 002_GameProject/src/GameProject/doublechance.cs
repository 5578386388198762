using UnityEngine;

public class doublechance : MonoBehaviour {
	public GameObject double_manager;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseUp() {
		// Hides the offer before starting the "newyork_8" purchase. Nothing here grants coins.
		double_manager.SetActive(false);
		AndroidManager.Instance.Buy("newyork_8");
	}
}
