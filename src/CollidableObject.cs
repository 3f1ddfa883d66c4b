using UnityEngine;

/// <summary>
/// Base of the pieces the runner picks up. The generator calls init when it places one;
/// collidableDeactivation takes it out of the world once collected.
/// </summary>
public class CollidableObject : MonoBehaviour
{
	protected ObjectType objectType;
	protected Transform thisTransform;
	
	public virtual void Awake()
	{
		thisTransform = transform;
	}
	
	public virtual void init()
	{
	}
	
	protected void collidableDeactivation()
	{
		gameObject.SetActive(false);
	}
}
