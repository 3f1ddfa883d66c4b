using UnityEngine;

/// <summary>
/// Flurry analytics listener.
/// </summary>
public class FlurryAnalyticsListener : MonoBehaviour
{
	/// <summary>
	/// Created to ensure singleton use.
	/// </summary>
	private static bool _instanceFound = false;
	
    void Awake()
    {
        FlurryAnalyticsAgent.RetainGameObject(ref _instanceFound, this.gameObject);
        FlurryAnalytics.Instance();
    }
}
