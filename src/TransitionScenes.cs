using UnityEngine;
using System.Collections;

/// <summary>
/// The full-screen wipe between scenes: the fill sprites close over the screen, then the next
/// scene loads.
/// </summary>
public class TransitionScenes : MonoBehaviour
{
	public static TransitionScenes instance;
	
	public UISprite transSprite;
	public UISprite transLogo;
	public UISprite transSNDreminder;
	public bool doTrans = false;
	
	void Awake()
	{
		instance = this;
	}
	
	public void doTransition(int seconds, string sceneName)
	{
		if(doTrans) return;
		doTrans = true;
		StartCoroutine(closeAndLoad(seconds, sceneName));
	}
	
	IEnumerator closeAndLoad(float seconds, string sceneName)
	{
		float startTime = Time.time;
		while(Time.time < startTime+seconds)
		{
			setFill((Time.time-startTime)/seconds);
			yield return null;
		}
		setFill(1);
		Application.LoadLevel(sceneName);
	}
	
	void setFill(float fill)
	{
		transSprite.fillAmount = fill;
		transLogo.fillAmount = fill;
		transSNDreminder.fillAmount = Mathf.Min(fill*2, 1);
	}
}
