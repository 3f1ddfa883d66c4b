/*
 * Calls jump(false) on the player when a Player-layer collider enters this trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class JumpObstacleTrigger : MonoBehaviour {

	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			PlayerController.instance.jump(false);
		}
	}
}
