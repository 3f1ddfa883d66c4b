/*
 * Drives the boost shop panel. Start finds five boost buttons and two wallet labels by child name
 * and stores itself in the static instance. doUIupdate reads coins, costs and the selected boost
 * from DataManager. It turns each button into "Put On", hides it, or makes it a buy button that is
 * enabled only when the coins cover the cost. BttnPressed matches the pressed button to its index
 * and buys or selects that boost through GameManager, then refreshes the UI. If anything changed,
 * it respawns the character and triggers the Play button's animations and click.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boost_Offer_CTRL : MonoBehaviour {
	
	public static Boost_Offer_CTRL instance;
	
	public Transform boostPanel;
	public Transform WalletPanel;
	
	Transform[] BoostBTTNs;
	Transform[] walletItems;
	
	/// <summary>
	/// key is reused: boost names in Start, then wallet child names, and BttnPressed sets it back
	/// to boost names for the analytics parameter.
	/// </summary>
	string[] key;
	
	void Start () {
		instance = this;
		
		key = new string[]{"Doubler", "Magnet", "Shield", "Rocket", "All-in-one"};
		
		BoostBTTNs = new Transform[5];
		// The index i also serves as the PowerUpTypes value in doUIupdate and BttnPressed, so this
		// name order decides which boost each button controls.
		for(int i=0; i<BoostBTTNs.Length; i++){
			BoostBTTNs[i] = boostPanel.FindChild("boost - " + key[i]).transform;
		}
		
		key = new string[]{"Coins", "Title"};
		walletItems = new Transform[2];
		for(int i=0; i<walletItems.Length; i++){
			walletItems[i] = WalletPanel.FindChild(key[i]).transform;
		}
	}
	
	void Update(){}
	
	public void doUIupdate(){
		int selectedBoost = DataManager.instance.getSelectedPowerBP();
		int cost = 0;
		
		int totalCoins = DataManager.instance.getTotalCoins();
		walletItems[0].GetComponent<UILabel>().text = "" + totalCoins;
		walletItems[1].GetComponent<UILabel>().text = "";
		
		UISprite BttnSpt;
		UILabel theCost;
		for(int i=0; i<BoostBTTNs.Length; i++){
			
			BttnSpt = BoostBTTNs[i].FindChild("Background").GetComponent<UISprite>();
			theCost = BoostBTTNs[i].FindChild("Cost").GetComponent<UILabel>();
			cost = DataManager.instance.getPowerUpCost((PowerUpTypes)i);
			
			BttnSpt.gameObject.SetActive(true);
			// A cost of -1 marks a boost that can be put on. Its button becomes a blank "Put On"
			// button, or is hidden for the boost that is already selected.
			if(cost == -1){
				theCost.text = "";
				// theCost now refers to the altTXT label, so the cost label stays blank while the
				// alternate text shows the state.
				theCost = BoostBTTNs[i].FindChild("altTXT").GetComponent<UILabel>();
				BttnSpt.spriteName = "BlankButton";

				if(i == selectedBoost){
					theCost.text = "";
					BttnSpt.gameObject.SetActive(false);
				}
				else{theCost.text = "Put On";} 
				
			}
			else{
				// Only indices 2 and up are checked against level locks. The button and cost show
				// when checkLVLboostLocks returns true, and the Unlock object shows otherwise.
				if(i>1){ //check to see if boost is locked
					bool BoostLocked = EduCTRL.checkLVLboostLocks(i);
					BttnSpt.gameObject.SetActive(BoostLocked);
					theCost.gameObject.SetActive(BoostLocked);
					
					GameObject unlockShow = BoostBTTNs[i].FindChild("Unlock").gameObject;
					unlockShow.SetActive(!BoostLocked);
				}
				
				UIButton myBTTN = BttnSpt.GetComponent<UIButton>();
				// Example: with 250 coins and a cost of 300, the buy button is disabled but still
				// shows 300.
				if(totalCoins >= cost){
					myBTTN.isEnabled = true;
				}else{
					myBTTN.isEnabled = false;
				}
				
				BttnSpt.spriteName = "Shop_BuyButton";
				theCost.text = "" + cost;
			}
		}
	}
	
	public void BttnPressed(Transform BttnParent){
		int selectedBoost = DataManager.instance.getSelectedPowerBP();
		
		int cost;
		bool update = false;
		key = new string[]{"Doubler", "Magnet", "Shield", "Rocket", "All-in-one"};
		for(int i=0; i<BoostBTTNs.Length; i++){
			if(BoostBTTNs[i] == BttnParent){
				cost = DataManager.instance.getPowerUpCost((PowerUpTypes)i);
				// For a boost with cost -1, pressing only selects it, and only when it differs
				// from the current selection.
				if(cost == -1){
					if(selectedBoost != i){
						GameManager.instance.selectPowerBP((PowerUpTypes)i);
						update = true;
					}
				}else{
					// An affordable purchase logs an analytics event with the boost name and
					// counts a bought boost. It then upgrades and selects the boost.
					if(DataManager.instance.getTotalCoins() >= cost){
						update = true;
						
						Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters.Add("Boost", "" + key[i]);
                        FlurryAnalytics.Instance().LogEvent("Buy Boost", parameters, false);
						
						EduCTRL.instance.addBoughtBP(1);
						
						GameManager.instance.upgradePowerUp((PowerUpTypes)i);
						GameManager.instance.selectPowerBP((PowerUpTypes)i);
					}	
				}				
			}
		}
		// doUIupdate runs after every press, even when nothing changed.
		doUIupdate();
		if(update){
			GameManager.instance.respawnCharacter();
			forceStart();
		}
	}
	
	/// <summary>
	/// Plays every UIPlayAnimation on the Play child forwards and then fires its click receiver, as
	/// if Play had been pressed.
	/// </summary>
	private void forceStart(){
		UIPlayAnimation[] anims = boostPanel.FindChild("Play").GetComponents<UIPlayAnimation>();
		print(anims.Length);
		int i=0;
		while(i<anims.Length){
			anims[i].Play(true, false);
			i++;
		}
		
		GUIClickEventReceiver myRecevier = boostPanel.FindChild("Play").GetComponent<GUIClickEventReceiver>();
		myRecevier.doClickSub();
	}
}
