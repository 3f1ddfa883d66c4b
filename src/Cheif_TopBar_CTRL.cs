/*
 * Moves this object once at start to the world x under the screen's left edge, measured through
 * the object named "Camera".
 */
using UnityEngine;

public class Cheif_TopBar_CTRL : MonoBehaviour {
	
	private Transform myTrans;
	private Camera theCamera;
	
	void Start () {
		theCamera = GameObject.Find("Camera").camera;
		myTrans = transform;
		setPosition();
	}
	
	// Update is called once per frame
	void Update () {}
	
	void setPosition(){
		// Scale relative to a 768-pixel width; at 1536 pixels wide the screen offset becomes 200
		// pixels.
		float scaleVal = Screen.width / 768f;
		
		Vector3 newRoot = theCamera.ScreenToWorldPoint(new Vector3(0, Screen.height-(100*scaleVal), transform.position.z));

		newRoot.y = transform.position.y;
		newRoot.z = transform.position.z;
		myTrans.position = newRoot;
	}
}
