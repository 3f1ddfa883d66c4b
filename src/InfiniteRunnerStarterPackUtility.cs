using UnityEngine;

/// <summary>
/// Helpers shared by the runner's classes.
/// </summary>
public static class InfiniteRunnerStarterPackUtility
{
	/// <summary>
	/// Sets an object and every object below it active or inactive.
	/// </summary>
	public static void ActiveRecursively(Transform obj, bool active)
	{
		foreach(Transform child in obj)
		{
			ActiveRecursively(child, active);
		}
		obj.gameObject.SetActive(active);
	}
}
