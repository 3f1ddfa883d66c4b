/*
 * Acts as a pit trigger that ends the run when the player enters it. God mode or the Invincibility
 * power-up instead turns off the player's collider and bounces the player with godModeJump.
 * Otherwise the player is moved under the trigger's parent and its position along the pit is
 * clamped before GameManager and PlayerAnimation get a Pit game over.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class DeathTrigger : MonoBehaviour {

	/// <summary>
	/// Repeats the entry handling every physics step while the player stays inside.
	/// </summary>
	public void OnTriggerStay(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			OnTriggerEnter(other);
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			if (GameManager.instance.godMode || PowerUpManager.instance.isPowerUpActive(PowerUpTypes.Invincibility)) {
				// A disabled player collider produces no further trigger calls from this pit.
				other.enabled = false;
				
				PlayerController.instance.godModeJump();
			}else {
				// The player now shares the trigger's parent, so both local positions below are in
				// the same space.
				other.transform.parent = transform.parent;
				
				Debug.Log(collider.bounds.size);
				float targetDistanceFromPerpendicular;
				
				// For a pit longer than 10 units along z, the player's z offset is clamped, e.g.
				// 7.0 becomes 6.15 and -6.5 becomes -6.15, while 3 is kept.
				if (collider.bounds.size.z > 10) {
					targetDistanceFromPerpendicular = other.transform.position.z - transform.position.z;
					
					Debug.Log(targetDistanceFromPerpendicular);
					
					if (targetDistanceFromPerpendicular >= 6.2f) {
						targetDistanceFromPerpendicular = 6.15f;
					}else if(targetDistanceFromPerpendicular <= -6.2f) {
						targetDistanceFromPerpendicular = -6.15f;
					}
					
					other.transform.localPosition = new Vector3(other.transform.localPosition.x, other.transform.localPosition.y,
							transform.localPosition.z + targetDistanceFromPerpendicular);
				}else if (collider.bounds.size.x > 10) {
					// For a pit long along x, the x difference (trigger minus player) is clamped
					// the same way and also written into local z.
					targetDistanceFromPerpendicular = transform.position.x - other.transform.position.x;
					
					Debug.Log(targetDistanceFromPerpendicular);
					
					if (targetDistanceFromPerpendicular >= 6.2f) {
						targetDistanceFromPerpendicular = 6.15f;
					}else if(targetDistanceFromPerpendicular <= -6.2f) {
						targetDistanceFromPerpendicular = -6.15f;
					}
					
					other.transform.localPosition = new Vector3(other.transform.localPosition.x, other.transform.localPosition.y,
							transform.localPosition.z + targetDistanceFromPerpendicular);
				}else {
					// A short pit puts the player at the trigger's local z.
					other.transform.localPosition = new Vector3(other.transform.localPosition.x, other.transform.localPosition.y,
							transform.localPosition.z);
				}
				
				GameManager.instance.gameOver(GameOverType.Pit, true);
				PlayerAnimation.instance.gameOver(GameOverType.Pit);
			}
		}
	}
}
