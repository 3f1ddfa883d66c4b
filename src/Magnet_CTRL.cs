using UnityEngine;

/// <summary>
/// Empty behaviour with no per-frame work.
/// </summary>
public class Magnet_CTRL : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
