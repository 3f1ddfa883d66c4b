/*
 * Keeps a trigger at a fixed offset from its first parent while it sits under the grandparent. It
 * hides its renderer and enables its collider only while that parent is active. When a
 * Player-layer object enters, it adds MissionID once as a delayed mission item and turns the
 * collider off.
 */
using UnityEngine;

public class SpecialCollider_CTRL : MonoBehaviour 
{
	
	public string MissionID;
	private int playerLayer;
	
	private Transform myTrans;
	
	private Transform parentFollow;
	
	private Vector3 offsetAMT;
	
	
	// Use this for initialization
	void Start() 
	{
		myTrans = transform;
		playerLayer = LayerMask.NameToLayer("Player");
		parentFollow = myTrans.parent;
		
		offsetAMT = myTrans.localPosition;
		// The local position becomes the offset added to the parent's world position each
		// FixedUpdate.
		myTrans.parent = parentFollow.parent;
	}
	
	private bool curActiveState;
	void FixedUpdate()
	{
		if(renderer.enabled == true)renderer.enabled = false;
		
		
		if(parentFollow.gameObject.activeInHierarchy != curActiveState)
		{
			curActiveState = parentFollow.gameObject.activeInHierarchy;
			collider.enabled = curActiveState;
		}
		
		
		if(curActiveState == true)
		{
			myTrans.parent = parentFollow.parent;
			myTrans.position = parentFollow.position + offsetAMT;
		}
		else
		{
			// Reattached while inactive so it stays grouped with its parent and goes inactive and
			// active again with it.
			myTrans.parent = parentFollow;
		}
	}
	
	
	public void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.layer == playerLayer)
		{
			Debug.Log("1: " + MissionID);
			EduCTRL.instance.addDelayMissionItem(MissionID);
			collider.enabled = false;
		}
    }
}
