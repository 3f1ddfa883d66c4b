using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the active level's pieces ahead of the runner and moves them past it. The level's
/// inactive children are the pieces: platforms (PlatformObject), pits (DeathTrigger), obstacles
/// (JumpObstacleTrigger), coin groups (CoinCTRL) and pots of gold (CoinObject_PotOfGold). During
/// the lesson only platforms and coins come; the sprint after it adds the hazards and pots, and
/// sprintLength into the sprint the last platform carries the sprint-end kill zone.
/// </summary>
public class InfiniteObjectGenerator : MonoBehaviour
{
	public static InfiniteObjectGenerator instance;
	
	public float speed = 10f;
	public float sprintSpeed = 15f;
	public float sprintLength = 150f;
	public float spawnAhead = 90f;
	public float removeBehind = -30f;
	public float laneWidth = 2f;
	public bool paused = false;
	
	Transform level;
	List<GameObject> platforms = new List<GameObject>();
	List<GameObject> hazards = new List<GameObject>();
	List<GameObject> coinGroups = new List<GameObject>();
	List<GameObject> pots = new List<GameObject>();
	List<GameObject> placed = new List<GameObject>();
	float nextZ = -20f;
	bool running = false;
	bool sprintEnded = false;
	
	void Awake()
	{
		instance = this;
	}
	
	public void startGame()
	{
		foreach(Transform lvl in GameObject.Find("levels").transform)
		{
			if(lvl.gameObject.activeSelf) level = lvl;
		}
		foreach(Transform piece in level)
		{
			GameObject go = piece.gameObject;
			if(go.activeSelf) continue;
			if(go.GetComponent<PlatformObject>() != null) platforms.Add(go);
			else if(go.GetComponent<DeathTrigger>() != null || go.GetComponent<JumpObstacleTrigger>() != null) hazards.Add(go);
			else if(go.GetComponent<CoinCTRL>() != null) coinGroups.Add(go);
			else if(go.GetComponent<CoinObject_PotOfGold>() != null) pots.Add(go);
		}
		running = true;
		fillAhead(false);
	}
	
	public void stopGame()
	{
		running = false;
	}
	
	void Update()
	{
		if(!running || paused) return;
		
		bool sprinting = !EduCTRL.instance.inEduSection;
		float move = (sprinting ? sprintSpeed : speed)*Time.deltaTime;
		InfiniteObjectHistory.instance.addDistance(move, sprinting);
		level.position -= Vector3.forward*move;
		EduCTRL.instance.moveDogs(move);
		GUIManager.instance.setInGameScore((int)InfiniteObjectHistory.instance.getTotalDistance(false));
		
		fillAhead(sprinting);
		
		for(int i = placed.Count-1; i >= 0; i--)
		{
			GameObject go = placed[i];
			if(go != null && go.transform.position.z > removeBehind) continue;
			placed.RemoveAt(i);
			if(go == null) continue;
			
			foreach(CoinCTRL coins in go.GetComponentsInChildren<CoinCTRL>())
				coins.KillCurrentCoins(true);
			Destroy(go);
		}
	}
	
	void fillAhead(bool sprinting)
	{
		while(!sprintEnded && level.position.z+nextZ < spawnAhead)
		{
			PlatformObject platform = place(platforms, nextZ, 0).GetComponent<PlatformObject>();
			float length = platform.overrideSize.z;
			
			if(sprinting && InfiniteObjectHistory.instance.getTotalDistance(true) >= sprintLength)
			{
				EduCTRL.instance.generateSprintEnd(platform);
				sprintEnded = true;
			}
			else if(sprinting)
			{
				// One hazard or pot of gold in the middle of most sprint platforms.
				int pick = Random.Range(0, hazards.Count+pots.Count+1);
				if(pick < hazards.Count)
					place(hazards, nextZ+length/2, 0);
				else if(pick < hazards.Count+pots.Count)
					place(pots, nextZ+length/2, Random.Range(-1, 2)*laneWidth);
			}
			
			if(coinGroups.Count > 0 && !sprintEnded)
			{
				GameObject coins = place(coinGroups, nextZ+length*0.8f, Random.Range(-1, 2)*laneWidth);
				coins.GetComponent<CoinCTRL>().ShowProperCoin(true);
			}
			nextZ += length;
		}
	}
	
	GameObject place(List<GameObject> pieces, float z, float x)
	{
		GameObject template = pieces[Random.Range(0, pieces.Count)];
		GameObject go = Instantiate(template) as GameObject;
		go.transform.parent = level;
		go.transform.localPosition = new Vector3(x, template.transform.localPosition.y, z);
		go.SetActive(true);
		foreach(CollidableObject collidable in go.GetComponentsInChildren<CollidableObject>())
			collidable.init();
		placed.Add(go);
		return go;
	}
}
