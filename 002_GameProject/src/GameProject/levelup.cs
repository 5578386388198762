using UnityEngine;

public class levelup : MonoBehaviour {
	public AudioClip BGM;
	public AudioSource Audio;

	// Use this for initialization
	void Start () {
		// Stops whatever was playing so the level-up clip is heard on its own.
		Audio.Stop();
		Audio.PlayOneShot(BGM);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
