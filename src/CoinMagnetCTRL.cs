/*
 * Spins a coin and, while the player's coin magnet trigger is active, pulls it toward the player
 * when it is between 1 and 4 units away. It disables itself once within 1 unit. Rotation stops for
 * good and the angle resets when GameManager's fps drops below 18. It is off from the start if no
 * CoinObject is attached.
 */
using UnityEngine;

public class CoinMagnetCTRL : MonoBehaviour {

	private Transform myTransform;
	private GameObject theCharacter;
	
	private PlayerController CharCTRLR;
	
	public bool doRotate = true;
	
	float magnetSPD = 1.8f;
	
	void Start(){
		myTransform = transform;
		theCharacter = GameObject.FindGameObjectWithTag("Player");
		CharCTRLR = theCharacter.GetComponent<PlayerController>();
		
		//if coin collected - donot rotate
		if(myTransform.GetComponent<CoinObject>() == null){doRotate = false;}
	}
	
	void Update(){
		if(CharCTRLR != null){
			//check to see if rotation is needed
			if(GameManager.instance.fps<18){
				doRotate = false;
				myTransform.localEulerAngles = new Vector3(0, 0, 0);
			}
			
			if(CharCTRLR.coinMagnetTrigger.activeInHierarchy){
				float dist = Vector3.Distance(myTransform.position, theCharacter.transform.position);
				if(dist < 4 && dist > 1){
					// MoveTowards moves the coin at most magnetSPD (1.8 units) each frame,
					// whatever the frame time.
					myTransform.position = Vector3.MoveTowards(myTransform.position, theCharacter.transform.position, magnetSPD);
				}else if(dist <= 1){
					this.enabled = false;
				}
					
			}
			
			if(doRotate){
				myTransform.Rotate(0, 180 * Time.deltaTime, 0);
			}
		}
	}
}
