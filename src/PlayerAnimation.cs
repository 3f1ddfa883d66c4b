/*
 * Drives the player's legacy Animation component. init sets the wrap mode and layer of each named
 * clip, and action methods such as run, jump and slide switch the current clip and cross-fade or
 * play it. The side-move, stumble and cheer clips start PauseForAnimation, which waits for the
 * clip's length and then calls run. The doingCoRoutine and cancelCoRoutine flags keep that delayed
 * run from overriding a later action. gameOver freezes the player controller, plays a death clip
 * and sets dead, after which most actions return early. A pause handler registered with
 * GameManager freezes and restores clip speeds and the clip that was playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAnimation : MonoBehaviour {
	public string runAnimationName = "Run";
	public string runJumpAnimationName = "RunJump";
	public string runSlideAnimationName = "RunSlide";
	public string attackAnimationName = "Attack";
	public string backwardDeathAnimationName = "BackwardDeath";
	public string forwardDeathAnimationName = "ForwardDeath";
	public string idleAnimationName = "Idle";
	public string flyAnimationName = "Fly";
	public string MoveRightAnimationName = "MoveRight";
	public string MoveLeftAnimationName = "MoveLeft";
	public string StumbleAnimationName = "Stumble";
	public string HappyRunAnimationName = "RunCheer";
	public string pitDeathAnimationName = "PitDeath";

	/// <summary>
	/// Bounds for setRunSpeed; with both at 1 the run speed never changes.
	/// </summary>
	public float slowRunSpeed = 1.0f;
	public float fastRunSpeed = 1.0f;

	/// <summary>
	/// Cross-fade length in seconds used by run; 0 switches at once.
	/// </summary>
	public float runTransitionTime = 0.0f;

	private Animation thisAnimation;
	/// <summary>
	/// Set only by a non-Quit gameOver, and nothing in this class clears it, so reset does not
	/// re-enable actions.
	/// </summary>
	private bool dead = false;

	/// <summary>
	/// True while a PauseForAnimation wait is pending.
	/// </summary>
	private bool doingCoRoutine = false;
	/// <summary>
	/// Tells the next run call that an action interrupted a pending wait.
	/// </summary>
	private bool cancelCoRoutine = false;

	/// <summary>
	/// Name of the clip playing when the game paused; empty means none was recorded.
	/// </summary>
	private string PauseHoldAnim = string.Empty;
	/// <summary>
	/// Per-state speeds captured at pause, keyed by AnimationState name.
	/// </summary>
	private Dictionary<string, float> heldSpeeds = new Dictionary<string, float>();

	/// <summary>
	/// Assigned in Awake, so the last PlayerAnimation to wake is the one other classes reach.
	/// </summary>
	public static PlayerAnimation instance;

	private void Awake(){
		instance = this;
	}

	/// <summary>
	/// Must run before any other method, since every method reads thisAnimation. Run sits on layer
	/// 0, actions on 1, deaths on 2 and idle on 3; higher layers take blend weight first.
	/// </summary>
	public void init () {
		thisAnimation = animation;
		
		thisAnimation[runAnimationName].wrapMode = WrapMode.Loop;
        thisAnimation[runAnimationName].layer = 0;

		thisAnimation[runJumpAnimationName].wrapMode = WrapMode.ClampForever;
		thisAnimation[runJumpAnimationName].layer = 1;
		
		thisAnimation[runSlideAnimationName].wrapMode = WrapMode.ClampForever;
		thisAnimation[runSlideAnimationName].layer = 1;

		thisAnimation[attackAnimationName].wrapMode = WrapMode.Once;
		thisAnimation[attackAnimationName].layer = 1;
		
		thisAnimation[backwardDeathAnimationName].wrapMode = WrapMode.Once;
		thisAnimation[backwardDeathAnimationName].layer = 2;

		thisAnimation[forwardDeathAnimationName].wrapMode = WrapMode.Once;
		thisAnimation[forwardDeathAnimationName].layer = 2;

		thisAnimation[idleAnimationName].wrapMode = WrapMode.Loop;
		thisAnimation[idleAnimationName].layer = 3;
		thisAnimation[idleAnimationName].speed = 0.8f;

		thisAnimation[flyAnimationName].wrapMode = WrapMode.ClampForever;
		thisAnimation[flyAnimationName].layer = 1;

		// Handling these two new animations only if they are there
		if(thisAnimation.GetClip(MoveRightAnimationName)){
			// Only the MoveRight clip is tested; when it exists, the other four clips in this
			// block are configured too.
			thisAnimation[MoveRightAnimationName].wrapMode = WrapMode.ClampForever;
			thisAnimation[MoveRightAnimationName].layer = 1;
		
			thisAnimation[MoveLeftAnimationName].wrapMode = WrapMode.ClampForever;
			thisAnimation[MoveLeftAnimationName].layer = 1;

            thisAnimation[StumbleAnimationName].wrapMode = WrapMode.Once;
            thisAnimation[StumbleAnimationName].layer = 2;

            thisAnimation[HappyRunAnimationName].wrapMode = WrapMode.Once;
            thisAnimation[HappyRunAnimationName].layer = 1;

            thisAnimation[pitDeathAnimationName].wrapMode = WrapMode.Once;
            thisAnimation[pitDeathAnimationName].layer = 2;
        }
	}

	/// <summary>
	/// Needs GameManager.instance to exist when this component is enabled; OnDisable removes the
	/// handler again.
	/// </summary>
	public void OnEnable() {
		GameManager.instance.onPauseGame += onPauseGame;
	}
	
	public void OnDisable() {
		GameManager.instance.onPauseGame -= onPauseGame;
	}

	public void idle(){
		thisAnimation.clip = thisAnimation.GetClip(idleAnimationName);
		thisAnimation.Play();
	}

	/// <summary>
	/// Does nothing while dead, during the pit death or while flying, so fly's ClampForever pose
	/// holds until another action replaces it.
	/// </summary>
	public void run(){
		if(dead)
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(flyAnimationName))
			return;

		// A delayed run from PauseForAnimation after an interrupting action consumes the flag here
		// and switches only if run is already the current clip.
		if(cancelCoRoutine){
			cancelCoRoutine = false;
			if(thisAnimation.clip != thisAnimation.GetClip(runAnimationName))
				return;
		}

		thisAnimation.clip = thisAnimation.GetClip(runAnimationName);
		// StopAll stops clips on every layer, so a finished jump or slide pose does not linger.
		thisAnimation.CrossFade(runAnimationName,runTransitionTime,PlayMode.StopAll);
	}

    /// <summary>
    /// Mathf.Lerp clamps t to 0..1; e.g. slow 1, fast 1.5, t 0.5 gives 1.25.
    /// </summary>
    public void setRunSpeed(float t) {
        thisAnimation[runAnimationName].speed = Mathf.Lerp(slowRunSpeed, fastRunSpeed, t);
    }

	public void jump(){
		if(dead)
			return;
		
		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		// Marks the pending wait as interrupted so its later run call will not replace the jump.
		if(doingCoRoutine)
			cancelCoRoutine = true;

		thisAnimation.clip = thisAnimation.GetClip(runJumpAnimationName);
		thisAnimation.CrossFade(runJumpAnimationName,0.1f);
	}

	public void slide(){
		if(dead)
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;
		
		if(doingCoRoutine)
			cancelCoRoutine = true;
		
		thisAnimation.clip = thisAnimation.GetClip(runSlideAnimationName);
		// Without a length, CrossFade uses its default fade time.
		thisAnimation.CrossFade(runSlideAnimationName);
	}

	public void attack(){
		if(dead)
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		if(doingCoRoutine)
			cancelCoRoutine = true;

		thisAnimation.clip = thisAnimation.GetClip(attackAnimationName);
		thisAnimation.CrossFade(attackAnimationName,0.1f);
	}

	public void fly(){
		if(dead)
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		if(doingCoRoutine)
			cancelCoRoutine = true;

		thisAnimation.clip = thisAnimation.GetClip(flyAnimationName);
		thisAnimation.CrossFade(flyAnimationName,0.1f);
	}

	/// <summary>
	/// Skips silently when the optional clip is absent; otherwise, after a 0.5 s clip, run is
	/// called about 0.5 s later unless an action interrupted it.
	/// </summary>
	public void moveLeft(){
		if(dead)
			return;

		if(! thisAnimation.GetClip(MoveLeftAnimationName))
			return;

		if(thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		if(doingCoRoutine)
			cancelCoRoutine = true;

		thisAnimation.clip = thisAnimation.GetClip(MoveLeftAnimationName);
		thisAnimation.Play(PlayMode.StopAll);

		doingCoRoutine = true;
		StartCoroutine(PauseForAnimation(thisAnimation.clip.length, "Run"));
	}

	public void moveRight() {
		if (dead)
			return;

		if (!thisAnimation.GetClip(MoveRightAnimationName))
			return;

		if (thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
			return;

		if (doingCoRoutine)
			cancelCoRoutine = true;
		
		thisAnimation.clip = thisAnimation.GetClip(MoveRightAnimationName);
		thisAnimation.Play(PlayMode.StopAll);

        doingCoRoutine = true;
        StartCoroutine(PauseForAnimation(thisAnimation.clip.length, "Run"));
    }

    public void Stumble() {
        if (dead)
            return;

        if (!thisAnimation.GetClip(StumbleAnimationName))
            return;

        if (thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
            return;

        if (doingCoRoutine)
			cancelCoRoutine = true;
        
        thisAnimation.clip = thisAnimation.GetClip(StumbleAnimationName);
        thisAnimation.Play(PlayMode.StopAll);

        doingCoRoutine = true;
        StartCoroutine(PauseForAnimation(thisAnimation.clip.length, "Run"));
    }

    public void HappyRun() {
        if (dead)
            return;

        if (!thisAnimation.GetClip(HappyRunAnimationName))
            return;

        if (thisAnimation.clip == thisAnimation.GetClip(pitDeathAnimationName))
            return;

        if (doingCoRoutine)
            cancelCoRoutine = true;

        thisAnimation.clip = thisAnimation.GetClip(HappyRunAnimationName);
        thisAnimation.Play(PlayMode.StopAll);

        doingCoRoutine = true;
        StartCoroutine(PauseForAnimation(thisAnimation.clip.length, "Run"));
    }

	/// <summary>
	/// The puppies call comes before the dead check, so it also runs on repeated game-over calls.
	/// </summary>
	public void gameOver(GameOverType gameOverType){
		EduCTRL.instance.addPuppiesSaved(0, false);

		if(dead)
			return;
		
		if(doingCoRoutine)
			cancelCoRoutine = true;
		
		StopCoroutine("PauseForAnimation");
		
		thisAnimation.Stop(runAnimationName);
		
		// Zeroing velocity, going kinematic and disabling the collider stop the body from moving
		// or colliding further.
		PlayerController.instance.isDead = true;
		PlayerController.instance.rigidbody.velocity = new Vector3(0,0,0);
		PlayerController.instance.rigidbody.isKinematic = true;
		PlayerController.instance.collider.enabled = false;

		if(gameOverType == GameOverType.Pit)
			PlayerController.instance.gameOver(gameOverType);

		Debug.Log("gameOverType: " + gameOverType);
		// Quit plays no death clip and leaves dead false, so later actions still run.
		if(gameOverType != GameOverType.Quit){

			
			if(gameOverType == GameOverType.JumpObstacle){
				thisAnimation.clip = thisAnimation.GetClip(backwardDeathAnimationName);
				thisAnimation.Play();
			}else if(gameOverType == GameOverType.Pit){
				thisAnimation.clip = thisAnimation.GetClip(pitDeathAnimationName);
				thisAnimation.Play();
				
                // Stops all animation at 96% of the clip, e.g. 2.4 s into a 2.5 s clip.
                StartCoroutine(PauseForAnimation((thisAnimation.clip.length) * 0.96f, "Death"));
            }else {
				thisAnimation.clip = thisAnimation.GetClip(backwardDeathAnimationName);
				thisAnimation.Play();
			}
			
			dead = true;
		}
	}
	
	/// <summary>
	/// Same as idle; it does not clear dead.
	/// </summary>
	public void reset(){
		thisAnimation.clip = thisAnimation.GetClip(idleAnimationName);
		thisAnimation.Play();
	}

	public void onPauseGame(bool paused){
		// If dead already don't do anything
		if(dead)
			return;

		// Each clip's speed is held while paused and given back on resume, so the idle speed and
		// the run speed set by setRunSpeed survive a pause.
		float animationSpeed = (paused) ? 0f : 1f;

		// Setting animation speed
		foreach(AnimationState animationState in thisAnimation){
			// The speed is captured before zeroing; on resume a state with no captured speed gets
			// 1. E.g. run at 1.25 is held, set to 0, then restored to 1.25.
			if(paused)
				heldSpeeds[animationState.name] = animationState.speed;
			animationState.speed = (paused || !heldSpeeds.ContainsKey(animationState.name)) ? animationSpeed : heldSpeeds[animationState.name];
		}

		// idle runs after the loop has zeroed every speed, so the idle clip shows frozen.
		if(paused){
			// Holding on to the clip name for when this dude resumes
			if(thisAnimation.clip)
				PauseHoldAnim = thisAnimation.clip.name;

			// Going into Idle
			idle();
		}else{
			// if this animation was last playing goto it
			if(PauseHoldAnim != string.Empty){
				// PauseHoldAnim is not cleared, so a later resume returns to the same clip.
				thisAnimation.clip = thisAnimation.GetClip(PauseHoldAnim);
				thisAnimation.CrossFade(PauseHoldAnim, 0.1f, PlayMode.StopAll);
			}
		}
	}
	
	/// <summary>
	/// Pauses the for animation.
	/// </summary>
	/// <returns>The for animation.</returns>
	/// <param name="inDelay">Delay.</param>
	/// <param name="followupAnim">Followup animation.</param>
	public IEnumerator PauseForAnimation(float inDelay, string followupAnim){
		// animationTime holds the latest end time of any pending wait. E.g. a 0.5 s wait at t=10
		// ends at 10.5; a second 0.5 s wait at 10.2 ends at 10.7 and sets cancelCoRoutine, so the
		// first wait's run call is filtered. A wait ending no later clears the flag.
		if(Time.time + inDelay > animationTime){
			if (Time.time < animationTime)
				cancelCoRoutine = true;

			animationTime = Time.time + inDelay;
		}else{
			cancelCoRoutine = false;
		}

		yield return new WaitForSeconds(inDelay);
		
		// Whichever wait finishes first clears doingCoRoutine.
		doingCoRoutine = false;
		
		// The followup goes through run, so its dead, pit, fly and cancel checks apply.
		if(followupAnim == "Run")
			run();
		
		if(followupAnim == "Death")
			thisAnimation.Stop();
		
		StopCoroutine("PauseForAnimation");
	}

	/// <summary>
	/// End time, in Time.time seconds, of the latest scheduled wait.
	/// </summary>
	private float animationTime = 0.0f;

}
