/*
 * Triggers a jump or lane change on the player only when isReal is set and the player auto-jumps,
 * is invincible or is in god mode.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class JumpTrigger : MonoBehaviour {

	public bool isAltType;
	public int altDir;
	public bool isReal = true;
	
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Player") && isReal) {
			
			bool okayToDoIt = true;
			
			if(!PlayerController.instance.autoJump && !PowerUpManager.instance.isPowerUpActive(PowerUpTypes.Invincibility) && !GameManager.instance.godMode) {
				okayToDoIt = false;
			}
			
			if (okayToDoIt) {
			
				// The alt type changes lane by altDir and also jumps when altDir is 0.
				if (isAltType) {
					if (altDir == 0) {
						PlayerController.instance.jump(true);
					}
					
					PlayerController.instance.doChangeLane(altDir);
				}else {
					PlayerController.instance.jump(true);
				}
			}
			
			// Runs even when no jump was done, pausing the game for tutorial step 4 unless the
			// player is sprinting.
			if (!PlayerController.instance.isSprinting && GameManager.instance.tutorialStep == 4) {
				
				GameManager.instance.pauseTutorial(true);
				
				Tutorial_CTRL.instance.StartTutorial(4);
				Tutorial_CTRL.instance.gamePaused = true;
			}
		}
	}
}
