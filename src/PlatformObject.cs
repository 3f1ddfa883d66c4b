using UnityEngine;

/// <summary>
/// A piece of floor; overrideSize.z is its length along the track.
/// </summary>
public class PlatformObject : MonoBehaviour
{
	public Vector3 overrideSize;
}
