using UnityEngine;

/// <summary>
/// Plays a lever sprite sequence once per DoAnimation call, stepping every 0.05 seconds through
/// "Dn01" to "Dn08" and then holding "Up".
/// </summary>
public class LeverAnimation : MonoBehaviour {
	
	private int animationStep = 0;
	private UISprite leverSprite;
	
	private string baseStr = "MagnetBd_Lever";
	private float nextUpdate = -1;
	// Use this for initialization
	void Start () {
		leverSprite=gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// -1 means idle until DoAnimation first runs; after that the last frame keeps being
		// reassigned.
		if(nextUpdate > -1)
		{	
			if(Time.time > nextUpdate)
			{
				// set update time
				nextUpdate = Time.time+.05F;
				
				animationStep+=1;
				if(animationStep>8)
				{
					leverSprite.spriteName=baseStr+"Up";
				}
				else
				{
					leverSprite.spriteName=baseStr+"Dn0"+animationStep;
				}
			}
		}
	}
	
	public void DoAnimation()
	{
		// set update time
		nextUpdate = Time.time;
		
		// reset animation
		animationStep = 0;
	}
}
