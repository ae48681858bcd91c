using UnityEngine;

public class RandomPitch : MonoBehaviour {

	/// <summary>
	/// Holds an AudioSource reference; nothing on it changes here.
	/// </summary>
	public AudioSource s;
	
	// Update is called once per frame
	void Update () {
	
	}
}
