/*
 * Drives one animal in the runner. It walks toward the player in a lane and shows a bubble holding
 * its value; when the player touches it, EduCTRL decides whether the value is correct. A correct
 * animal plays a happy reaction and joins the line following the player; a wrong one plays an
 * unhappy reaction and counts as a collision. Setup has an order: setMyValue finds the bubble,
 * setThisValueImage groups the value images under it, and then Start and FixedUpdate scale both.
 * Followers take their slot from their index in the static EduCTRL.collectedAnimals.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DogObject : MonoBehaviour {
    private string runAnim = "Walk";
    private string goodAnim = "Happy";
    private string badAnim = "UnHappy";

    //Valid Lanes
    int[] spawnLanes = new int[3];

    public float forwardSpeed;
    public float collectSpeed;
    public float zSpawnOffset;

    public bool canSpawnLeft;
    public bool canSpawnCenter;
    public bool canSpawnRight;

    public Texture2D[] coats;
    public GameObject[] ParticleFX;

    Animation myAnimator;

    int playerLayer;
    /// <summary>
    /// Offset from the player for followers whose place in line is past the end of collectPoints.
    /// </summary>
    Vector3 collectPoint = new Vector3(0.0f, 0.3f, -3.6f);

    /// <summary>
    /// Offsets from the player for the first ten followers by place in line. Only x and z are added
    /// to the player position; y is used as an absolute height.
    /// </summary>
    Vector3[] collectPoints = new Vector3[] {
                                                new Vector3(0.0f,   -1.09f, -1.4f), //base
                                                new Vector3(-1.02f, -1.09f, -1.1f), //L
                                                new Vector3( 1.02f, -1.09f, -1.1f), //R
                                                new Vector3(-1.02f, -1.09f, -2.1f),
                                                new Vector3( 1.02f, -1.09f, -2.1f),
                                                new Vector3( 0.0f,  -1.09f, -2.4f),
                                                new Vector3(-2,     -1.09f, -1.4f), //L
                                                new Vector3( 2,     -1.09f, -1.4f), //R
                                                new Vector3(-2.8f,  -1.09f, -1.8f),
                                                new Vector3( 2.8f,  -1.09f, -1.8f)
                                            };

    Vector3 startLocalPosition;
    Animation thisAnimation;
    Transform thisTransform;
    bool moving;
    bool following;
    float showPickupTime;
    /// <summary>
    /// Seconds from touch to result, plus 0.5 s for each sound after the first.
    /// </summary>
    float showPickupDelay = 1.5f;

    Transform thisBubbleImage;

    public Transform altAnimalPrefab;
    Transform[] thisValueImage;
    Transform thisValueText;

    public List<string> audioID;

    //needed for scaling the visible overlay by distance
    Vector3 BStartScale;
    Vector3 VStartScale;
    bool isCorrect;
    bool beingPicked = false;
    bool stoppingFollow = false;

    /// <summary>
    /// Stays -1 until setRndCoat picks a coat.
    /// </summary>
    [HideInInspector]
    public int coatColor = -1;

    /// <summary>
    /// Start and end of the reaction pause; their difference is added to the delay passed to
    /// incQuestionPTR.
    /// </summary>
    float startAnimTime = 0f;
    float endAnimTime = 0f;

    public int dogValue;

    public int mySlot;

    GameManager gameManager;

    /// <summary>
    /// Extra z per lane (left, middle, right); setTheQKey reorders it by question.
    /// </summary>
    private float[] curZoffsets = new float[] { -10, 0, 10};
    /// <summary>
    /// Qptr % 3 picks the order: e.g. Qptr 4 gives 1, so {0, 10, -10}. A remainder of 0 leaves the
    /// current order as it is rather than restoring {-10, 0, 10}.
    /// </summary>
    public void setTheQKey(int Qptr) {
        int Qm = Qptr%3;
        if (Qm == 1) {
            curZoffsets = new float[] {0, 10, -10};
        }
        if (Qm == 2) {
            curZoffsets = new float[] {-10, 10, 0};
        }
    }

    /// <summary>
    /// inSlot must be 0 to 2. For slot 1, startZ -30, zSpawnOffset 5 and the default order: x = 0
    /// and z = 30 + 5 + 0 = 35. Needs thisTransform, which Start or setMyValue sets.
    /// </summary>
    public void setMySlot(int inSlot, float startZ) {
        float[] lanes = new float[] { -2, 0, 2 };
        float newZ = curZoffsets[inSlot];
        mySlot = inSlot;
        thisTransform.localPosition = new Vector3(lanes[inSlot], -1.1f , Mathf.Abs(startZ) + zSpawnOffset + newZ);
    }

    /// <summary>
    /// Rises by 0.5 per second to 1, so the bubble grows in over about two seconds.
    /// </summary>
    float initialscaleup = 0.001f;
    
    public void Start () {
        moving = true;

        thisTransform = transform;

        myAnimator = thisTransform.FindChild("Pet_Puppy_01").animation;
        // The walk starts frozen; FixedUpdate sets it to speed 1 once the player is within 17
        // units.
        myAnimator[runAnim].speed = 0;
        thisValueText = thisTransform.FindChild("Label").transform;
        playerLayer = LayerMask.NameToLayer("Player");
        collectPoint = new Vector3(0, .3f, -3.6f);

        //Valid Spawn Lanes Info, these are the default
        //0 is for left, 1 is for middle, and 2 if for right
        if(canSpawnLeft == true) {
            // spawnLanes marks allowed lanes for GetViableSlot.
            spawnLanes[0] = 1;
        }

        if(canSpawnCenter == true) {
            spawnLanes[1] = 1;
        }

        if(canSpawnRight == true) {
            spawnLanes[2] = 1;
        }

        startLocalPosition = thisTransform.localPosition;
        setRndCoat();

        // The bubble starts tiny; FixedUpdate sets its scale each step.
        thisBubbleImage.localScale = new Vector3(.001f, .001f, .001f);
    }

    public void FixedUpdate() {
        if (initialscaleup < 1f) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            initialscaleup += 0.5f * Time.deltaTime;
        } else {
            initialscaleup = 1;
        }

        if(following == true) {

            //check to see if I am in the following list, and multitask through that
            int myPosition = findMyPlaceInLine();
            // Waits until PauseForAnimation has added this animal to collectedAnimals.
            if (myPosition < 0) { return; }

            
            Vector3 collectPointMod = PlayerController.instance.transform.position + collectPoint;
            if (myPosition < collectPoints.Length) {
                collectPointMod = PlayerController.instance.transform.position + collectPoints[myPosition];
                collectPointMod.y = collectPoints[myPosition].y;
                collectPointMod = doExtraCheck(collectPointMod, collectPoints[myPosition]);
            }

            // Once stopFollowing is called, the target is pulled 5 units back in z.
            if(stoppingFollow) { collectPointMod.z -= 5; }

            // Moves until the target is hit exactly; then it plays the walk and sets collectSpeed
            // to 8 for later moves.
            if(thisTransform.position != collectPointMod) {
                thisTransform.position = Vector3.MoveTowards(thisTransform.position, collectPointMod, Time.fixedDeltaTime * collectSpeed);
			} else {
                startAnimTime = 0;
                myAnimator.Play(runAnim);
                collectSpeed = 8f;
            }
        } else {
            // A non-zero showPickupTime means a pickup reveal is running; zero means none.
            if(showPickupTime > 0) {
                if(Time.time >= showPickupTime) {
				    showPickupTime = 0;

				    if(isCorrect){
					    collectDog();
				    } else {
					    myAnimator.Play(badAnim);
					    StartCoroutine("PauseForAnimation", "Bad");
				        PlayerController.instance.obstacleCollision(thisTransform, PlayerController.instance.collider.ClosestPointOnBounds(thisTransform.position));
				    }

                    setVisibleValue(false);

                    // The delay is 0.4 plus the reaction span. For a 2 s happy clip, the pause is
                    // 2/2 - 0.2 = 0.8, the span is 0.9 and the delay is 1.3.
                    bool roundEnded = EduCTRL.instance.incQuestionPTR(.4f + endAnimTime - startAnimTime);

                    if (!roundEnded) {
                        //toggle game manager between in use and not in use
                        EduCTRL.instance.doPauseGame(false, false);
                    }
				
			    } else {
				    // During the reveal, the bubble and value group rise 0.02 each fixed step.
				    highlightBubble(false);
				    Vector3 newPos = thisBubbleImage.transform.position;
				    newPos.y += 0.02f;
                    thisBubbleImage.transform.position = newPos;

                    newPos = thisValueImage[0].transform.position;
                    newPos.y += 0.02f;
                    thisValueImage[0].transform.position = newPos;
				    // Remaining time minus half the delay. With the default 1.5 s, it is positive
				    // in the first 0.75 s and then drops to zero or below.
				    float bubbleAnimationDelta = (showPickupTime - Time.time) - (showPickupDelay/2);
				    if(bubbleAnimationDelta <= 0) {
					    // The renderer check makes the pop, its effects and the answer sprite
					    // happen once.
					    if(thisBubbleImage.renderer.enabled) {
                            // Effect 0 is used for a correct answer and 1 for a wrong one; on a
                            // wrong answer, effect 2 also plays over the player.
                            int FXptr = 1;
						    if(isCorrect) {
                                PlayerController.instance.HappyRun();
                                FXptr = 0;
						    }
                            spawnFX(thisBubbleImage, FXptr);
                            thisBubbleImage.renderer.enabled = false;
                            EduCTRL.instance.setAnswerSprite(isCorrect);
                            if(!isCorrect) {
                                spawnFX(PlayerController.instance.transform, 2);
                            }
					    }
				    } else {
                    
					    // Turns the countdown into a blend weight: 1.5 s left gives 0.25, i.e. 75%
					    // start colour and 25% green or red; 0.75 s left gives full green or red.
					    bubbleAnimationDelta = 1 - bubbleAnimationDelta;
                        Color32 newColor;
					    if(isCorrect) {
                            newColor = (startColor * (1-bubbleAnimationDelta) + (Color.green * bubbleAnimationDelta));
					    } else {
                            newColor = (startColor * (1 - bubbleAnimationDelta) + (Color.red * bubbleAnimationDelta));
					    }

                        // Index 0 is the group base, so tinting starts at 1.
                        for (int x1 = 1; x1 < thisValueImage.Length; x1++) {
                            Material mat = thisValueImage[x1].renderer.materials[0];
                            mat.SetColor("_TintColor", newColor);
                            thisValueImage[x1].renderer.materials[0] = mat;
                        }

				    }
			    }
            }

            //deals with the scale of the bubble
            float xdistance = Vector3.Distance(thisTransform.position, Camera.main.transform.position);
            // Beyond 74 units the scale is 4.4 * initialscaleup. Between 17 and 74 it is linear:
            // at 37 units it is 2.2 * initialscaleup. Within 17 it is a fixed 1.
            float minMax = 1;
            if (xdistance > 74f) {
                minMax = 4.4f * initialscaleup;
            } else {
                minMax = ((xdistance > 17f) ? initialscaleup * 4.4f * (xdistance / 74f) : 1);
            }

		    thisBubbleImage.localScale = BStartScale * minMax;
                    thisValueImage[0].localScale = VStartScale * minMax;
        }

        if(moving == true) { 
            //try to line up with other dogs!!
            if(PlayerController.instance.enabled == true) {
                float localzdiff = thisTransform.position.z - PlayerController.instance.transform.position.z;
                float zStep = forwardSpeed;
                // Below speed 5, the animal holds its z while more than 17 units ahead of the
                // player and starts walking once it is closer. onPauseGame's speed of 5 skips this
                // check.
                if(myAnimator[runAnim].speed < 5) {
                    if(localzdiff > 17) {
                        zStep = 0;
                    } else {
                        myAnimator[runAnim].speed = 1;
                    }
                }
			    // Steps forwardSpeed in -z each fixed step, not scaled by time, and measures from
			    // startLocalPosition rather than the current position.
			    thisTransform.localPosition = new Vector3(startLocalPosition.x, startLocalPosition.y,
													  startLocalPosition.z - zStep);
			    startLocalPosition = thisTransform.localPosition;


                //if their position is < -5 they `m offscreen and should be destroyed
                if ( thisTransform.position.z < -5) {

                    // Collision particles move to the player so they outlive this animal's
                    // removal.
                    Transform temp = null;
                    if (thisTransform.FindChild("Collision Particles") != null) {
                        temp = thisTransform.FindChild("Collision Particles").transform;
                    }
                    if (temp != null) { 
                        temp.parent = PlayerController.instance.transform; 
                    }
                    EduCTRL.instance.removeAnimal(thisTransform, true);
                }
            }
        }
	}

	void OnTriggerEnter(Collider other) {
        // collected stops a second trigger from starting another pickup.
        if (other.gameObject.layer == playerLayer && following == false && collected == false) {
            collected = true;
            //for visible and text vitems
            if (thisTransform.parent != null) {
                // The bubble and value group go up two parents so they stay in place when the
                // animal itself is reparented below.
                thisBubbleImage.transform.parent = thisTransform.parent.parent;
                thisValueImage[0].transform.parent = thisTransform.parent.parent;
            }

            startColor = new Color(0, 0, 0, 1);
            this.thisTransform.position = other.transform.position;

            beingPicked = true;

            // Starts at -0.5 and adds 0.5 per sound: one sound gives 0 and three give +1.0 s of
            // extra delay.
            float AudioTimerSet = -.5f;

            if(audioID.Count > 0) {
				for(int x1 = 0; x1 < audioID.Count; x1++) {
					AudioManager.playSound(audioID[x1]);
					AudioTimerSet += .5f;
				}
			}

            // Correctness is fixed at the moment of touch and used when the reveal ends.
            isCorrect = EduCTRL.instance.CheckCorrect(dogValue);
			showPickupTime = Time.time + showPickupDelay + AudioTimerSet;
			if(thisTransform.parent != null) { 
                // base.transform is this animal's own transform, so this lifts it out of its spawn
                // parent.
                thisTransform.parent = base.transform.parent.parent;
            }
			startLocalPosition = thisTransform.localPosition;

            // Only a correct answer starts its pause here; a wrong answer starts its pause when
            // the reveal ends.
            if (isCorrect) {
                myAnimator.Play(goodAnim);
                StartCoroutine("PauseForAnimation", "Good"); 
            }
        }
	}

	bool collected;

	/// <summary>
	/// Counts the animal, stops its forward walk, hides its visuals and switches it to following.
	/// It then tells EduCTRL to drop it from the field with the flag false, unlike the off-screen
	/// path, which passes true.
	/// </summary>
	public void collectDog() {
        DataManager.instance.addToAnimals(1);
        moving = false;

        thisBubbleImage.renderer.enabled = false;
        setVisibleValue(false);
        following = true;
        EduCTRL.instance.removeAnimal(thisTransform, false);
    }

    //pick a random lane that has spawnLanes[X] = 1;  and we're done!
    float GetViableSlot() {
        float[] lanes = new float[] { -2, 0, 2 };  //{ Left Lane, Middle Lane, Right Lane };
        //get sum of spawnLanes		 {     Left,   Middle,      Right }
        int laneTest = 0;
        for (int x1 = 0; x1 < spawnLanes.Length; x1++) {
            laneTest += spawnLanes[x1];
        }
        //What lane is going to be picked? Randomly pick a lane as long as it is a valid lane
        int x = UnityEngine.Random.Range(0, spawnLanes.Length);
        if(laneTest == 0) {
            x = 1;
        } else {
            while(spawnLanes[x] == 0) {
                x = UnityEngine.Random.Range(0, spawnLanes.Length);
            }
        }

        return lanes[x];
	}

    /// <summary>
    /// Can run before Start, so it sets thisTransform itself; it must come before
    /// setThisValueImage, which places the value group at the bubble.
    /// </summary>
    public void setMyValue(Texture inTXTR, int inValue) {

        if (thisTransform == null) {
            thisTransform = transform;

        }


        thisBubbleImage = thisTransform.FindChild("Bubble_layer");
        BStartScale = thisBubbleImage.localScale;

        dogValue = inValue;
    }

    public void setScales() {
    }
	
	/// <summary>
	/// Returns the index of this animal in collectedAnimals, or -1 if it is absent; with
	/// duplicates, the last index wins.
	/// </summary>
	int findMyPlaceInLine() {
        int mipil = -1;
        for(int x1 = 0; x1 < EduCTRL.collectedAnimals.Length; x1++) {
            if (EduCTRL.collectedAnimals[x1] == this.gameObject) {
                mipil = x1;
            }
        }
        return mipil;
	}

	/// <summary>
	/// Makes up to five tries for a coat no other spawned animal wears. A try succeeds only when
	/// the scan reaches the last entry without a clash. If all tries fail, or the list is empty,
	/// the last random pick is kept.
	/// </summary>
	void setRndCoat() {
		coatColor = UnityEngine.Random.Range(0, coats.Length);

        bool foundUnique = false;
        DogObject testDogObject;
        int pokePreventer = 5;
        while (!foundUnique && pokePreventer-- > 0) {
            coatColor = UnityEngine.Random.Range(0, coats.Length);

            for (int tac = 0; tac < EduCTRL.instance.SpawnedAnimals.Length; tac++) {
                GameObject tbObj = EduCTRL.instance.SpawnedAnimals[tac];
                // This dog's own entry is skipped, so only other dogs' coats count as a clash.
                if (tbObj != this.gameObject) {
                    testDogObject = tbObj.GetComponent<DogObject>();
                    if (testDogObject.coatColor == coatColor) {
                        break;
                    }
                }

                if (tac == EduCTRL.instance.SpawnedAnimals.Length - 1) {
                    foundUnique = true;
                }
            }
        }

        // The coat replaces the main texture of the mesh's first material.
        Renderer rend = thisTransform.FindChild("Pet_Puppy_01/Pet_Puppy_01").renderer;
        Material mat = rend.materials[0];
        mat.SetTexture("_MainTex",coats[coatColor]);
        rend.materials[0] = mat;
    }

    /// <summary>
    /// When the player is left of centre and the offset is further left than -1, the follower is
    /// pulled to 0.8 left of the player. If the offset is below -1.5, it also drops back in z by
    /// |x| - 0.5: an offset of -2 moves it 1.5 back, while -1.02 only changes x. The right side
    /// mirrors this.
    /// </summary>
    Vector3 doExtraCheck(Vector3 inCurPT, Vector3 inOffset) {
        Vector3 thisPT = inCurPT;
        //Special cases for cornering
        if (PlayerController.instance.transform.position.x < 0 && inOffset.x < -1) {
            float temp = Mathf.Abs(inOffset.x) - .5f;
            if (inOffset.x < -1.5f) { thisPT.z -= temp; }
            thisPT.x = PlayerController.instance.transform.position.x - .8f;
        }
        if (PlayerController.instance.transform.position.x > 0 && inOffset.x > 1) {
            float temp = Mathf.Abs(inOffset.x) - .5f;
            if (inOffset.x > 1.5f) { thisPT.z -= temp; }
            thisPT.x = PlayerController.instance.transform.position.x + .8f;
        }

        return thisPT;
    }

    Color startColor;

    public void onPauseGame(bool paused) {

        // Paused gives walk speed 5, which skips the wait-for-player check; unpaused gives 2.
        float spd = (paused) ? 5 : 2;
        myAnimator[runAnim].speed = spd;

		if(beingPicked == false) {
			if(paused) {
				this.collider.enabled = false;
				thisBubbleImage.renderer.enabled = false;
				setVisibleValue(false);

				// A negative forwardSpeed makes the step in FixedUpdate move the animal away in +z
				// while its collider and visuals are off.
				forwardSpeed = -.5f;
			}
		} else {
			// An animal being picked stops moving forward whether pausing or resuming.
			forwardSpeed = 0;
		}
    }
    public void setVisibleValue(bool visiblity) {
        // Index 0 is the group base, so only the value images from 1 up are toggled.
        for (int x1 = 1; x1 < thisValueImage.Length; x1++) {
            thisValueImage[x1].renderer.enabled = visiblity;
        }
    }
    public void onPauseGameReal(bool paused) {
        // Freezes the walk at 0 or resumes it at 1.
        float spd = (paused) ? 0 : 1;
        myAnimator[runAnim].speed = spd;
    }

    /// <summary>
    /// The effect is parented to its target so it moves with it; effect 2 is raised one unit.
    /// </summary>
    void spawnFX(Transform inTrans, int FXptr) {
        GameObject tempObj = ((GameObject)UnityEngine.Object.Instantiate(ParticleFX[FXptr], inTrans.position, Quaternion.identity));
        tempObj.transform.parent = inTrans;
        if (FXptr == 2) {
            Vector3 tmpos = tempObj.transform.localPosition + Vector3.up;
            tempObj.transform.localPosition = tmpos;
        }
    }

    /// <summary>
    /// Groups the given transforms under a new ContentBase at the bubble's position and stores it
    /// at index 0 with the images after it. tList needs at least one entry. The base starts at zero
    /// scale, and FixedUpdate grows it from VStartScale.
    /// </summary>
    public void setThisValueImage(Transform[] tList) {
        GameObject newBase = new GameObject("ContentBase");
        newBase.transform.position = thisBubbleImage.position;
        newBase.transform.parent = tList[0].parent;
        newBase.SetActive(true);

        thisValueImage = new Transform[tList.Length + 1];
        thisValueImage[0] = newBase.transform;
        for(int x1 = 0; x1 < tList.Length; x1++) {
            tList[x1].parent = newBase.transform;
            thisValueImage[x1 + 1] = tList[x1];
        }

        VStartScale = thisValueImage[0].localScale;
        thisValueImage[0].localScale = new Vector3(0,0,0);
    }

    IEnumerator PauseForAnimation(string pauseType) {
        // Happy: half the happy clip minus 0.2 s, with the clip at double speed. Unhappy: the full
        // unhappy clip.
        float pauseTime = myAnimator.GetClip(goodAnim).length/2 - .2f;
        myAnimator[goodAnim].speed = 2;

        if (pauseType == "Bad") {
            pauseTime = myAnimator.GetClip(badAnim).length;
        }

        // Only the first pause records the reaction span.
        if(startAnimTime == 0f) {
            startAnimTime = Time.time;
            endAnimTime = startAnimTime + pauseTime + .1f;
        }

        yield return new WaitForSeconds(pauseTime);
        StopCoroutine("PauseForAnimation");
        
        // Joining collectedAnimals is what lets FixedUpdate's following branch find a place in
        // line.
        if(pauseType == "Good") {
            EduCTRL.collectedAnimals = EduCTRL.pushToGOArray(this.gameObject, EduCTRL.collectedAnimals);
            myAnimator[runAnim].speed = 2;
        }
    }
    public void stopFollowing() {
        // Takes effect in FixedUpdate, which pulls the follow target back 5 units in z.
        stoppingFollow = true;
    }

    public void highlightBubble(bool inDoHighlight) {
        // Returns quietly until setMyValue has found the bubble.
        if(thisBubbleImage == null) { return; }
        Material mat = thisBubbleImage.renderer.materials[0];
        Color32 highLight;
        if(inDoHighlight) {
            highLight = new Color(.22f, .4f, .49f, .59f);
        } else {
            highLight = new Color(.53f, .53f, .53f, .59f);
        }
        mat.SetColor("_TintColor", highLight);
        thisBubbleImage.renderer.materials[0] = mat;
    }
}
