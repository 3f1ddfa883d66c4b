using UnityEngine;

/// <summary>
/// Holds the run's mission manager instance; the missions themselves are counted by EduCTRL.
/// </summary>
public class MissionManager : MonoBehaviour
{
	public static MissionManager instance;
	
	void Awake()
	{
		instance = this;
	}
}
