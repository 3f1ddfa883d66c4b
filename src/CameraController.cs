/*
 * Drives the in-game camera as a single instance that does nothing until setPlayerAsParent hooks
 * it to the current PlayerController. From then on the camera either rides as a child of the
 * player and glides to a local offset, or, when EduCTRL reports the edu section, copies a
 * "CameraPOS" child's pose each frame. LateUpdate shakes the camera, glides it toward its targets,
 * or holds its height while the player is airborne, and switches the component off once nothing
 * moves. atTarget reads that enabled flag. gameOver detaches the camera, and pausing is handled
 * through GameManager's pause event. doLevelSetup picks which "Infinite Objects" group under
 * "levels" survives, or loads another scene when the index runs past them.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; other code reaches the camera only through this reference.
	/// </summary>
	public static CameraController instance;

	/// <summary>
	/// Local offset and Euler angles the camera glides to; in the edu section both are overwritten
	/// every frame from CameraPOS.
	/// </summary>
	public Vector3 inGamePosition;
	public Vector3 inGameRotation;
	/// <summary>
	/// Units per second for MoveTowards; rotationSpeed is degrees per second for RotateTowards.
	/// </summary>
	public float moveSpeed;
	public float rotationSpeed;
	/// <summary>
	/// When true, LateUpdate never switches the component off and keeps correcting height while the
	/// player is in the air.
	/// </summary>
	public bool steadyHeight;
	
	/// <summary>
	/// Seconds and maximum degrees of random offset per axis; shake does nothing if either is zero.
	/// </summary>
	public float shakeDuration;
	public float shakeIntensity;
	
	bool isShaking;
	float shakeStartTime;
	
	/// <summary>
	/// Decay per second that brings the intensity to zero at the end of the shake, e.g. intensity 2
	/// over 0.5 s gives 4 per second.
	/// </summary>
	float shakeDelta;
	float currentShakeIntensity;
	
	Vector3 targetPosition;
	Quaternion targetRotation;
	
	Vector3 startPosition;
	Quaternion startRotation;
	int platformLayer;
	
	/// <summary>
	/// Ground distance from one unit above the player, taken at setup as the baseline for height
	/// correction.
	/// </summary>
	float startPlatformDistance;
	
	Transform thisTransform;
	
	PlayerController playerController;
	Transform playerTransform;
	Transform playerCamTarget;
	
	float pauseTime;
	
	/// <summary>
	/// Filled once by populateLVLctrl; doLevelSetup keeps one LevelCTRLs entry and activates all of
	/// InitObjects.
	/// </summary>
	GameObject[] LevelCTRLs;
	GameObject[] InitObjects;
	
	public void Awake() {
		instance = this;
		
		// Scene pose kept for reset.
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	public void Start() {
		thisTransform = transform;
		
		// Rendering stays off until doLevelSetup turns it on, and the component stays off until
		// setPlayerAsParent.
		camera.enabled = false;
		
		// Bitmask of three layers for the ground raycasts; if they were layers 8, 9 and 10, the
		// mask would be 256|512|1024 = 1792.
		platformLayer = (1 << LayerMask.NameToLayer("Platform")) | (1 << LayerMask.NameToLayer("PlatformJump")) | (1 << LayerMask.NameToLayer("Floor"));
		
		populateLVLctrl();
		
		enabled = false;
	}
	
	public void setPlayerAsParent(bool fromRestart) {//due to order of loading between GameManager and here, we need to pass whether or not we restarted already
		playerController = PlayerController.instance;
		playerTransform = playerController.transform;
		
		playerCamTarget = null;
		
		if (EduCTRL.instance.inEduSection) {
			playerCamTarget = playerTransform.FindChild("CameraPOS").transform;
		}
		
		// Start may not have run yet when this is called.
		if (thisTransform == null) {
			thisTransform = transform;
		}
		
		// Outside the edu section the camera becomes a child of the player; inside it stays
		// unparented and follows CameraPOS instead.
		if (playerCamTarget == null) {
			transform.parent = playerController.transform;
		}else {
			inGamePosition = playerCamTarget.position;
			inGameRotation = playerCamTarget.eulerAngles;
		}
		
		// A restart snaps straight to the offset; a first start only sets the target so LateUpdate
		// glides there, and records the baseline ground distance.
		if (fromRestart) {
			transform.localPosition = inGamePosition;
			transform.localEulerAngles = inGameRotation;
		}else {
			targetPosition = inGamePosition;
			
			RaycastHit temp;
			if (steadyHeight && Physics.Raycast(playerTransform.position + Vector3.up, -playerTransform.up, out temp, Mathf.Infinity, platformLayer)) {
				startPlatformDistance = temp.distance;
			}
		}
		
		targetRotation.eulerAngles = inGameRotation;
		
		enabled = true;
		
		// Paired with the removal in gameOver.
		GameManager.instance.onPauseGame += gamePaused;
		
		// Drops any shake left over from the previous run.
		isShaking = false;
	}
	
	public void gameOver(GameOverType gameOverType) {
		// Detaching leaves the camera where it is in the world when the player dies.
		transform.parent = null;
		
		// A running shake is allowed to finish around the current rotation, and LateUpdate then
		// switches itself off; a quit or a calm camera stops at once.
		if (isShaking && gameOverType != GameOverType.Quit) {
			targetRotation = transform.rotation;
		}else {
			enabled = false;
		}
		
		GameManager.instance.onPauseGame -= gamePaused;
	}
	
	public void LateUpdate() {
		bool hasMoved = false;
		
		if (isShaking) {
			hasMoved = true;
			
			// Each frame draws fresh random offsets around targetRotation, so the jitter does not
			// build up while its range shrinks linearly.
			Vector3 shakeVect = targetRotation.eulerAngles;
			shakeVect.Set(shakeVect.x + Random.Range(-currentShakeIntensity, currentShakeIntensity),
				shakeVect.y + Random.Range(-currentShakeIntensity, currentShakeIntensity),
				shakeVect.z + Random.Range(-currentShakeIntensity, currentShakeIntensity));
			
			currentShakeIntensity -= shakeDelta * Time.deltaTime;
			
			thisTransform.localEulerAngles = shakeVect;
			
			if (Time.time - shakeStartTime > shakeDuration) {
				isShaking = false;
				
				// A detached camera with nothing to follow has no reason to keep running after the
				// shake.
				if (thisTransform.parent == null && playerCamTarget == null) {
					enabled = false;
					hasMoved = false;
				}
			}
		}else {
			// Following CameraPOS always counts as movement, so the component stays on for the
			// whole edu section.
			if (playerCamTarget != null) {
				hasMoved = true;

				inGamePosition = playerCamTarget.position;
				inGameRotation = playerCamTarget.eulerAngles;
				
				targetPosition = inGamePosition;
				targetRotation.eulerAngles = inGameRotation;
			}
			
			// A squared distance of 0.01 means the glide stops within 0.1 units; the angle limit
			// is 0.01 degrees.
			if (Vector3.SqrMagnitude(thisTransform.localPosition - targetPosition) > 0.01f) {
				hasMoved = true;
				
				thisTransform.localPosition = Vector3.MoveTowards(thisTransform.localPosition, targetPosition, moveSpeed * Time.deltaTime);
			}
			
			if (Quaternion.Angle(thisTransform.localRotation, targetRotation) > 0.01f) {
				hasMoved = true;
				
				thisTransform.localRotation = Quaternion.RotateTowards(thisTransform.localRotation, targetRotation, rotationSpeed * Time.deltaTime);
			}
		}
		
		// With steadyHeight the local y is lowered by how far the ground has dropped away, e.g.
		// baseline 1.0 and now 3.0 gives inGamePosition.y - 2, so the camera's world height stays
		// put during a jump. Without it, the component turns off once nothing moved.
		if (steadyHeight && !hasMoved) {
			RaycastHit temp;
			if (playerController.inAir() && Physics.Raycast(playerTransform.position + Vector3.up, -playerTransform.up, out temp, Mathf.Infinity, platformLayer)) {
				targetPosition.y = inGamePosition.y - (temp.distance - startPlatformDistance);
				thisTransform.localPosition = targetPosition;
			}
		}else {
			enabled = hasMoved;
		}
	}
	
	public void shake() {
		// The zero checks also keep the division below from dividing by zero.
		if (isShaking || shakeIntensity == 0 || shakeDuration == 0) return;
		
		if (!enabled) {
			enabled = true;
		}
		
		isShaking = true;
		shakeStartTime = Time.time;
		currentShakeIntensity = shakeIntensity;
		shakeDelta = shakeIntensity / shakeDuration;
	}
	
	/// <summary>
	/// Restores the Awake pose in world space without changing the parent.
	/// </summary>
	public void reset() {
		thisTransform.position = startPosition;
		thisTransform.rotation = startRotation;
	}
	
	/// <summary>
	/// With steadyHeight this means within about 0.32 units, the square root of 0.1. In the edu
	/// section it is always true; otherwise it is true once LateUpdate has switched the component
	/// off.
	/// </summary>
	public bool atTarget() {
		if (steadyHeight) {
			return Vector3.SqrMagnitude(thisTransform.localPosition - targetPosition) < 0.1f;
		}else {
		
			if (EduCTRL.instance.inEduSection) {
				return true;
			}else {
				return !enabled;
			}
		}
	}
	
	public void gamePaused(bool paused) {
		if (paused) {
			pauseTime = Time.time;
			
			// Stops LateUpdate; the time is kept so resuming can push back the shake start.
			enabled = false;
		}else {
			// The paused span is added back so the shake does not end early. LateUpdate runs again:
			// it goes on shaking, tracking, gliding or holding the height, and switches itself off
			// once nothing moves.
			if (isShaking || playerCamTarget != null) {
				shakeStartTime += Time.time - pauseTime;
			}
			enabled = true;
		}
	}
	
	/// <summary>
	/// Outside the edu section this stops following CameraPOS and reparents to the player with the
	/// local x centred. It then takes the current local pose as the target, so nothing glides.
	/// </summary>
	public void trySetParent() {
		if (!EduCTRL.instance.inEduSection) {
			playerCamTarget = null;
			
			transform.parent = playerController.transform;
			thisTransform.localPosition = new Vector3(0, thisTransform.localPosition.y, thisTransform.localPosition.z);
			
			targetPosition = thisTransform.localPosition;
			targetRotation = thisTransform.localRotation;
		}
	}
	
	/// <summary>
	/// Maps the 1-based level to a LevelCTRLs index, e.g. inLVL 10 in MapArea02 gives 9 - 8 = 1. In
	/// the editor, levels up to 8 are not shifted, and negative results become 0.
	/// </summary>
	public void doLevelSetup(int inLVL) {
		Debug.Log("doLevelSetup("+inLVL+")");
		
		int offset = 0;
		string mapSect = string.Empty;
		// A positive levelOffset switches to the "R" PlayerPrefs keys and shifts the
		// StaticVersion.levels index.
		if (StaticVersion.levelOffset > 0) {
			offset = 1;
			mapSect = "R";
		}
		
		string targetLevel = string.Empty;
		
		int i = 0;
		
		int LevelCTRLIndex = inLVL - 1;
		
		if (!Application.isEditor || inLVL > 8) {
			switch(Application.loadedLevelName) {
			case "MapArea02":
			case "Reading02":
				LevelCTRLIndex -= 8;
				break;
			case "MapArea03":
			case "Reading03":
				LevelCTRLIndex -= 17;
				break;
			}
		}
		
		if (LevelCTRLIndex < 0) {
			LevelCTRLIndex = 0;
		}
		
		Debug.Log(LevelCTRLIndex+", "+LevelCTRLs.Length);
		
		if (LevelCTRLs == null) {
			camera.enabled = true;
		}else if (LevelCTRLIndex >= LevelCTRLs.Length) {//the game finished ...restart
			// The next scene is levels[2] for level 17 and up, otherwise levels[1], each shifted
			// by levelOffset for the "R" set, and the map section is stored to match.
			PlayerPrefs.SetString(mapSect+"ManualLVL", string.Empty);
			if (inLVL >= 17) {
				if (offset > 0) {
					PlayerPrefs.SetInt("MapSectionR", StaticVersion.levelOffset+2);
					targetLevel = StaticVersion.levels[2 + StaticVersion.levelOffset];
				}else {
					PlayerPrefs.SetInt("MapSection", 2);
					targetLevel = StaticVersion.levels[2];
				}
			}else {
				if (offset > 0) {
					PlayerPrefs.SetInt("MapSectionR", StaticVersion.levelOffset+1);
					targetLevel = StaticVersion.levels[1 + StaticVersion.levelOffset];
				}else {
					PlayerPrefs.SetInt("MapSection", 1);
					targetLevel = StaticVersion.levels[1];
				}
			}
		}else {
			// Only the chosen group survives; all others are destroyed before the init objects and
			// that group are activated.
			if (LevelCTRLs[LevelCTRLIndex] != null) {
				i = LevelCTRLs.Length-1;
				for (; i >= 0; --i) {
					if (i != LevelCTRLIndex) {
						Destroy(LevelCTRLs[i]);
					}
				}
				
				i = 0;
				for (; i < InitObjects.Length; ++i) {
					InitObjects[i].SetActive(true);
				}
				
				LevelCTRLs[LevelCTRLIndex].SetActive(true);
			}
			
			camera.enabled = true;
		}
		
		Debug.Log(targetLevel);
		
		// A scene is loaded only when the index ran past the available groups.
		if (targetLevel != string.Empty) {
			Application.LoadLevel(targetLevel);
		}
	}
	
	void populateLVLctrl() {
		// Adds a StaticVersion component when StaticVersion.levels is null.
		if (StaticVersion.levels == null) {
			gameObject.AddComponent<StaticVersion>();
		}

		LevelCTRLs = new GameObject[0];
		
		//how many infinite objects objects do we have? let's find them ;)
		GameObject tempObj;
		int i = 0;
		
		i = 1;
		// Looks for "(1)" to "(9)" in order, so missing numbers shift later groups to lower
		// indices in LevelCTRLs.
		for(; i < 10; ++i) {
			if (GameObject.Find("levels").transform.Find("Infinite Objects ("+i+")") != null) {
				tempObj = GameObject.Find("levels").transform.Find("Infinite Objects ("+i+")").gameObject;
				
				LevelCTRLs = EduCTRL.pushToGOArray(tempObj, LevelCTRLs);
			}
		}
		
		InitObjects = new GameObject[0];
		
		// Children of "Command Module" that doLevelSetup switches on together with the chosen
		// group.
		string[] initObjectResources = new string[] {
			"Game",
			"Coin Camera"
		};
		
		i = 0;
		for(; i < initObjectResources.Length; ++i) {
			Debug.Log(initObjectResources[i]);
			tempObj = GameObject.Find("Command Module").transform.Find(initObjectResources[i]).gameObject;
			Debug.Log(tempObj);
			InitObjects = EduCTRL.pushToGOArray(tempObj, InitObjects);
		}
	}
	
	public void killIntroSceneAnimations() {
		GameObject tempObj = GameObject.Find("levels").gameObject;
		Animation[] curAnims = tempObj.GetComponentsInChildren<Animation>();
		// Destroys every object under "levels" that carries an Animation component, walking the
		// array from the end.
		for (int ii = curAnims.Length-1; ii >= 0; --ii) {
			tempObj = curAnims[ii].gameObject;
			Destroy(tempObj);
		}
	}
}
