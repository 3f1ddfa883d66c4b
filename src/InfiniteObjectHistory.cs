using UnityEngine;

/// <summary>
/// How far the runner has come: in the whole run, and in the sprint after the lesson.
/// </summary>
public class InfiniteObjectHistory : MonoBehaviour
{
	public static InfiniteObjectHistory instance;
	
	float totalDistance = 0;
	float sprintDistance = 0;
	
	void Awake()
	{
		instance = this;
	}
	
	public void addDistance(float distance, bool sprinting)
	{
		totalDistance += distance;
		if(sprinting)
			sprintDistance += distance;
	}
	
	public float getTotalDistance(bool sprintOnly)
	{
		return sprintOnly ? sprintDistance : totalDistance;
	}
}
