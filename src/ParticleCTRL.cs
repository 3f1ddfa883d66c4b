/*
 * Destroys its game object once the particle system finishes, timed as duration plus start
 * lifetime from Start or from setDestroyTime.
 */
using UnityEngine;

public class ParticleCTRL : MonoBehaviour 
{
	
	public bool autoDestructB = false;
	private float autoDestruct = 0f;
	private ParticleSystem myPS;
	
	
	// Use this for initialization
	void Start () 
	{
		myPS = particleSystem;
		if(autoDestructB)
		{
			autoDestruct = Time.time + myPS.duration + myPS.startLifetime;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(autoDestructB)
		{
			if(Time.time >= autoDestruct)
			{
				Destroy(gameObject);
			}
		}
	}
	
	
	/// <summary>
	/// Start must run first, since myPS is assigned there.
	/// </summary>
	public void setDestroyTime()
	{
		autoDestruct = Time.time + myPS.duration + myPS.startLifetime;
		autoDestructB = true;
	}
	
}
