// Stands in for NGUI 3.0.x (the Tasharen UI library): panel transitions (ActiveAnimation,
// UIPlayAnimation, the AnimationOrTween enums) and NGUITools.AddChild. Clips are played
// through the engine's Animation; the enable/disable around a transition follows game time.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>What to do when the animation's object is inactive at Play.</summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
	}

	/// <summary>Whether to deactivate the animation's object when the clip has played.</summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

/// <summary>
/// Plays a clip forward or in reverse and, once the clip's length has passed in game time,
/// deactivates the object if the DisableCondition matches the direction played. It lives on
/// the animation's GameObject and counts the time in its Update, so it follows the frame loop
/// (and pauses while the object is inactive).
/// </summary>
public class ActiveAnimation : MonoBehaviour
{
	Animation mAnim;
	string mClip;
	AnimationOrTween.Direction mLastDirection = AnimationOrTween.Direction.Reverse;
	AnimationOrTween.DisableCondition mDisableCondition = AnimationOrTween.DisableCondition.DoNotDisable;
	float mDuration;
	float mElapsed;
	bool mRunning;

	/// <summary>True from Play until the clip's length has passed.</summary>
	public bool isPlaying { get { return mRunning; } }

	void Update()
	{
		if (!mRunning) return;
		mElapsed += Time.deltaTime;
		if (mElapsed < mDuration) return;

		mRunning = false;
		if ((int)mDisableCondition != 0 && (int)mDisableCondition == (int)mLastDirection)
		{
			gameObject.SetActive(false);
		}
	}

	void Begin(Animation anim, string clipName, AnimationOrTween.Direction dir, AnimationOrTween.DisableCondition dc)
	{
		mAnim = anim;
		mClip = clipName;
		mLastDirection = dir;
		mDisableCondition = dc;
		mElapsed = 0f;
		mDuration = 0f;

		bool forward = dir == AnimationOrTween.Direction.Forward;
		AnimationState state = null;
		if (string.IsNullOrEmpty(clipName))
		{
			if (anim.clip != null) state = anim[anim.clip.name];
			anim.Play();
		}
		else if (anim[clipName] != null)
		{
			state = anim[clipName];
			anim.Play(clipName);
		}
		else
		{
			// No such clip: Unity logs a warning and plays nothing; the transition still
			// enables and disables its object, as a clip of length 0.
			Debug.Log("The animation state " + clipName + " could not be played because it couldn't be found!");
		}

		if (state != null)
		{
			float length = state.length;
			float speed = Mathf.Abs(state.speed);
			if (speed == 0f) speed = 1f;
			float time = state.time;
			if (forward)
			{
				if (time >= length || time < 0f) time = 0f;
			}
			else
			{
				// Reverse starts at the end unless it is already part way through.
				if (time <= 0f || time > length) time = length;
			}
			state.speed = forward ? speed : -speed;
			state.time = time;
			mDuration = (forward ? length - time : time) / speed;
		}
		mRunning = true;
	}

	/// <summary>
	/// Plays clipName on anim in the given direction. An inactive object is activated first
	/// with EnableThenPlay, otherwise nothing plays and null is returned. Toggle plays the
	/// opposite way to the last Play on this object.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection,
		AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!go.activeInHierarchy)
		{
			if (enableBeforePlay != AnimationOrTween.EnableCondition.EnableThenPlay) return null;
			go.SetActive(true);
		}

		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();

		if (playDirection == AnimationOrTween.Direction.Toggle)
		{
			playDirection = (aa.mLastDirection == AnimationOrTween.Direction.Forward)
				? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;
		}
		aa.Begin(anim, clipName, playDirection, disableCondition);
		return aa;
	}

	internal bool IsRunning(Animation anim, string clipName, AnimationOrTween.Direction dir)
	{
		return mRunning && mAnim == anim && mClip == clipName && mLastDirection == dir;
	}
}

/// <summary>
/// Plays a clip on target when its object is clicked (or when Play is called), through
/// ActiveAnimation.
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;

	void OnClick()
	{
		if (enabled) Play(true, false);
	}

	/// <summary>
	/// Plays in playDirection (forward) or the opposite one. With onlyIfDifferent, nothing
	/// happens when that clip is already running in that direction.
	/// </summary>
	public void Play(bool forward, bool onlyIfDifferent)
	{
		Animation anim = (target != null) ? target : GetComponent<Animation>();
		if (anim == null) return;

		AnimationOrTween.Direction dir = forward ? playDirection : (AnimationOrTween.Direction)(-(int)playDirection);
		if (onlyIfDifferent)
		{
			ActiveAnimation current = anim.gameObject.GetComponent<ActiveAnimation>();
			if (current != null && current.IsRunning(anim, clipName, dir)) return;
		}
		ActiveAnimation.Play(anim, clipName, dir, ifDisabledOnPlay, disableWhenFinished);
	}
}

/// <summary>NGUI's helper functions the game calls.</summary>
public static class NGUITools
{
	/// <summary>
	/// A clone of prefab as a child of parent. The clone keeps the prefab's local position,
	/// rotation and scale, and takes the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			Transform p = prefab.transform;
			t.parent = parent.transform;
			t.localPosition = p.localPosition;
			t.localRotation = p.localRotation;
			t.localScale = p.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new empty child of parent, at the parent's origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("New Game Object");
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
