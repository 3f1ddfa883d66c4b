/*
 * Plays a named animation once, when an object on the Player layer enters this trigger. On Start
 * the animation is posed at its first frame. The collider is switched off after firing so it
 * cannot trigger again.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class Animation_Trigger : MonoBehaviour {
	public Animation TriggerAnim;
	public string AnimName;
	
	void Start(){
		TriggerAnim.clip = TriggerAnim.GetClip(AnimName);
		TriggerAnim.animation[AnimName].time = 0f;
		TriggerAnim.animation[AnimName].enabled = true;
		// Sampling at time zero with the state briefly enabled poses the object at the clip's
		// first frame without playing it.
		TriggerAnim.animation.Sample();
		TriggerAnim.animation[AnimName].enabled = false;
		
		collider.enabled = true;
	}
	
    public void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("Player")){
			TriggerAnim.clip = TriggerAnim.GetClip(AnimName);
			TriggerAnim.animation[AnimName].enabled = true;
			TriggerAnim.Play();
			collider.enabled = false;
		}
	}
}
