using UnityEngine;
using System.Collections;

/// <summary>
/// The player's saved data: the coin wallet, scores, the store catalogue with what is owned and
/// selected, and the counts of the run in progress. Everything is kept in PlayerPrefs.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static DataManager instance;
	
	// Store catalogue; a cost of 0 or less is owned from the start.
	public GameObject[] characterPrefabs;
	public int[] characterCosts;
	public string[] characterTitles;
	public string[] characterDescriptions;
	public bool[] characterCustomizable;
	public int[] characterLinkedHeads;
	public string[] characterHeadFilters;
	
	public GameObject[] hatPrefabs;
	public int[] hatCosts;
	public string[] hatTitles;
	public string[] hatDescriptions;
	
	public GameObject[] headPrefabs;
	public int[] headCosts;
	public string[] headHairRestrictions;
	public string[] headHatRestrictions;
	
	public GameObject[] hairPrefabs;
	public int[] hairCosts;
	
	public GameObject[] powerUpPrefabs;
	public int[] powerUpCosts;
	public string[] powerUpDescriptions;
	
	int score = 0;
	int levelCoins = 0;
	int levelAnimals = 0;
	bool animalsCollected = false;
	
	void Awake()
	{
		instance = this;
	}
	
	public IEnumerator DelayDataWrite(float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayerPrefs.Save();
	}
	
	// Wallet and scores
	public int getTotalCoins() { return PlayerPrefs.GetInt("TotalCoins", 0); }
	public void adjustTotalCoins(int amount) { PlayerPrefs.SetInt("TotalCoins", getTotalCoins()+amount); }
	public void addToTotalCoins(int amount) { adjustTotalCoins(amount); }
	public void setStartCoins(int coins) { PlayerPrefs.SetInt("TotalCoins", coins); }
	public int getHighScore() { return PlayerPrefs.GetInt("HighScore", 0); }
	public int getPlayCount() { return PlayerPrefs.GetInt("PlayCount", 0); }
	
	// The run in progress
	public void startRun()
	{
		score = 0;
		levelCoins = 0;
		levelAnimals = 0;
	}
	
	public void addToLevelCoins(int amount) { levelCoins += amount; }
	public void addToAnimals(int amount)
	{
		levelAnimals += amount;
		GUIManager.instance.setInGameAnimalCount(levelAnimals);
	}
	public void setAnimalsCollected(bool collected) { animalsCollected = collected; }
	public int getLevelCoins() { return levelCoins; }
	public int getLevelAnimals() { return levelAnimals; }
	
	/// <summary>
	/// The score of the run in progress, or the best score when thisRun is false.
	/// </summary>
	public int getScore(bool thisRun) { return thisRun ? score : getHighScore(); }
	
	/// <summary>
	/// Scores the run by its distance, banks its coins and saves the play count and best score.
	/// </summary>
	public void endRun()
	{
		score = (int)InfiniteObjectHistory.instance.getTotalDistance(false);
		adjustTotalCoins(levelCoins);
		PlayerPrefs.SetInt("PlayCount", getPlayCount()+1);
		if(score > getHighScore())
			PlayerPrefs.SetInt("HighScore", score);
	}
	
	// Owning and selecting store items; kind is Character, Hat, Head or Hair.
	int itemCost(string kind, int index, int[] costs)
	{
		if(costs[index] <= 0 || PlayerPrefs.GetInt(kind+"Owned"+index, 0) == 1) return -1;
		return costs[index];
	}
	
	public void purchase(string kind, int index, int cost)
	{
		if(cost < 0 || getTotalCoins() < cost) return;
		adjustTotalCoins(-cost);
		PlayerPrefs.SetInt(kind+"Owned"+index, 1);
	}
	
	public void setSelected(string kind, int index) { PlayerPrefs.SetInt("Selected"+kind, index); }
	
	public int getSelectedCharacter() { return PlayerPrefs.GetInt("SelectedCharacter", 0); }
	public int getSelectedHat() { return PlayerPrefs.GetInt("SelectedHat", 0); }
	public int getSelectedHead() { return PlayerPrefs.GetInt("SelectedHead", 0); }
	public int getSelectedHair() { return PlayerPrefs.GetInt("SelectedHair", 0); }
	
	public int getCharacterCount() { return characterPrefabs.Length; }
	public int getCharacterCost(int index) { return itemCost("Character", index, characterCosts); }
	public string getCharacterTitle(int index) { return characterTitles[index]; }
	public string getCharacterDescription(int index) { return characterDescriptions[index]; }
	public bool getCharacterCustomizable(int index) { return characterCustomizable[index]; }
	public GameObject getCharacterPrefab(int index) { return characterPrefabs[index]; }
	public int getLinkedHead(int character) { return characterLinkedHeads[character]; }
	public string getHeadFilter(int character) { return characterHeadFilters[character]; }
	
	public int getHatCount() { return hatPrefabs.Length; }
	public int getHatCost(int index) { return itemCost("Hat", index, hatCosts); }
	public string getHatTitle(int index) { return hatTitles[index]; }
	public string getHatDescription(int index) { return hatDescriptions[index]; }
	public GameObject getHatPrefab(int index) { return hatPrefabs[index]; }
	
	public int getHeadCount() { return headPrefabs.Length; }
	public int getHeadCost(int index) { return itemCost("Head", index, headCosts); }
	public GameObject getHeadPrefab(int index) { return headPrefabs[index]; }
	public string getHeadHairRestrictions(int head) { return headHairRestrictions[head]; }
	public string getHeadHatRestrictions(int head) { return headHatRestrictions[head]; }
	
	public int getHairCount() { return hairPrefabs.Length; }
	public int getHairCost(int index) { return itemCost("Hair", index, hairCosts); }
	public GameObject getHairPrefab(int index) { return hairPrefabs[index]; }
	
	// Boost packs: a pack owned at least once shows -1 ("Put On") instead of its price.
	public int getPowerUpCount(PowerUpTypes powerUp) { return PlayerPrefs.GetInt("PowerUp"+powerUp, 0); }
	public int getPowerUpCost(PowerUpTypes powerUp) { return (getPowerUpCount(powerUp) > 0) ? -1 : powerUpCosts[(int)powerUp]; }
	public string getPowerUpDescription(PowerUpTypes powerUp) { return powerUpDescriptions[(int)powerUp]; }
	public GameObject getPowerUpPrefab(PowerUpTypes powerUp) { return powerUpPrefabs[(int)powerUp]; }
	public int getSelectedPowerBP() { return PlayerPrefs.GetInt("SelectedPowerBP", (int)PowerUpTypes.None); }
	public void setSelectedPowerBP(PowerUpTypes powerUp) { PlayerPrefs.SetInt("SelectedPowerBP", (int)powerUp); }
	public void upgradePowerUp(PowerUpTypes powerUp) { PlayerPrefs.SetInt("PowerUp"+powerUp, getPowerUpCount(powerUp)+1); }
	
	/// <summary>
	/// Uses up one of the selected pack; the last one clears the selection.
	/// </summary>
	public void consumePowerUp(PowerUpTypes powerUp)
	{
		if(powerUp == PowerUpTypes.None) return;
		int left = Mathf.Max(getPowerUpCount(powerUp)-1, 0);
		PlayerPrefs.SetInt("PowerUp"+powerUp, left);
		if(left == 0)
			setSelectedPowerBP(PowerUpTypes.None);
	}
	
	// Map progress
	public int getMapSection() { return (StaticVersion.levelOffset == 0) ? PlayerPrefs.GetInt("MapSection", 0) : PlayerPrefs.GetInt("MapSectionR", StaticVersion.levelOffset)-StaticVersion.levelOffset; }
	public int getMapLevel() { return EduCTRL.getMissionProgress(); }
}
