/*
 * Chooses which coin objects in a group are visible. ShowProperCoin(true) picks one random index
 * once per reset. With a Rocket or All boost selected, it may add a second, different index,
 * lifted to local height 8. filterCoins then activates only those indices. KillCurrentCoins
 * destroys the shown coins, removes them from the array through EduCTRL.pushFromGOArray, and
 * resets the picks.
 */
using UnityEngine;

public class CoinCTRL : MonoBehaviour {
	
	public GameObject[] myCoins;
	
	/// <summary>
	/// -1 means no coin chosen; otherwise an index into myCoins.
	/// </summary>
	private int myShownCoins 	= -1;
	private int SecondaryShown 	= -1;
	/// <summary>
	/// -1 allows a new pick and 1 marks a pick made. ShowProperCoin(false) sets 0, which blocks
	/// picking until KillCurrentCoins resets it to -1.
	/// </summary>
	private int doSet 			= -1;
	
	void Start(){
	}

	
	public void ShowProperCoin(bool doFind){
		if(doFind){
			if(myShownCoins == -1){
				if(doSet == -1){
					if(myCoins.Length > 0){
						doSet = 1;
						myShownCoins = Random.Range(0, myCoins.Length);
						
						
						GameObject myCoin2;
						int p = DataManager.instance.getSelectedPowerBP();
						if(myCoins.Length>1){
							if(p == (int)PowerUpTypes.Rocket || p == (int)PowerUpTypes.All){
								SecondaryShown = Random.Range(0, myCoins.Length);
								// Rerolls until the second index differs from the first; the
								// Length>1 check above guarantees this can end.
								while(myShownCoins == SecondaryShown){
									SecondaryShown = Random.Range(0, myCoins.Length);
								}

								myCoin2 = myCoins[SecondaryShown];
								//==This Will Remove Last Coin From Potential Coin Gloups==
								if(myCoin2.name.IndexOf("4") > 0){SecondaryShown = -1;}//INTENTIONAL===!!!==TESTING==
								
								//dummy shadow like vis cue.- just for closer hight coins
								print(SecondaryShown);
								if(SecondaryShown>-1){
									myCoin2.transform.localPosition = new Vector3(myCoin2.transform.localPosition.x,
																					   8,
																					   myCoin2.transform.localPosition.z);
								}
							}
						}
					}
				}
			}
		}else{doSet = 0;}
		
		filterCoins();
	}
	
	private void filterCoins(){
		int i=myCoins.Length-1;
		while(i>=0){
			// With no picks, both indices are -1 and every coin is deactivated.
			if(i != myShownCoins && i != SecondaryShown){
				myCoins[i].SetActive(false);	
			}else{myCoins[i].SetActive(true);}
			
			i--;
		}
	}
	
	public void KillCurrentCoins(bool doKill){
		// With an empty array, myShownCoins is forced to -1 so no element is indexed below.
		if(myCoins.Length == 0){myShownCoins = -1;}
		
		GameObject myCoin;
		if(myShownCoins>-1){
			myCoin = myCoins[myShownCoins];
			Destroy(myCoin);
		}
		
		//This is for the When Secondary Coins 
		int p = DataManager.instance.getSelectedPowerBP();
		if(p == (int)PowerUpTypes.Rocket || p == (int)PowerUpTypes.All){
			if(SecondaryShown > -1){
				myCoin = myCoins[SecondaryShown];
				Destroy(myCoin);
			}
		}
		
		//Rearange so kill ahead is destoyed first
		if(myShownCoins>SecondaryShown){
			// Both branches pass the larger of the two indices to pushFromGOArray first.
			if(myShownCoins>-1){myCoins = EduCTRL.pushFromGOArray(myShownCoins, myCoins);}
			if(SecondaryShown>-1){myCoins = EduCTRL.pushFromGOArray(SecondaryShown, myCoins);}
		}
		else{
			if(SecondaryShown>-1){myCoins = EduCTRL.pushFromGOArray(SecondaryShown, myCoins);}
			if(myShownCoins>-1){myCoins = EduCTRL.pushFromGOArray(myShownCoins, myCoins);}
		}
		
		myShownCoins = -1;
		SecondaryShown = -1;
		
		doSet = -1;
	}
}
