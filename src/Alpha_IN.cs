/*
 * Fades the alpha of every child sprite and label under a UI panel between 0 and 1 over half a
 * second. When a fade to zero finishes, it deactivates the panel's object. startAlphaIN and
 * startAlphaOUT collect the child widgets again, set the start and end alpha, and record a start
 * time. Update interpolates the alpha each frame while that time is above zero. ctrlBTTNs copies
 * the panel alpha onto the labels and switches buttons and labels when the alpha crosses 0.5.
 */
using UnityEngine;

public class Alpha_IN : MonoBehaviour {
	float startAlpha;
	/// <summary>
	/// Time.time when the current fade began; zero means no fade is running, so Update does
	/// nothing.
	/// </summary>
	float startAlphaTime;
	float endAlpha = 1f;
	bool HoldState;
	
	UIPanel myPanel;
	UIButton[] AllBttns;
	UISprite[] AllSprts;
	UILabel[]  AllLBLs;
	
	void Start(){
		myPanel = GetComponent<UIPanel>();
		
		AllBttns = GetComponentsInChildren<UIButton>();
		AllSprts = GetComponentsInChildren<UISprite>();
		AllLBLs = GetComponentsInChildren<UILabel>();
	}
	
	void Update(){
		if(startAlphaTime > 0){
			int i = 0;
			float newAlpha = 0;			
			float fadeDuration = 0.5f;
			// Example: 0.25 s after startAlphaOUT, Progress is 0.5 and newAlpha = 1*0.5 + 0*0.5 =
			// 0.5.
			float Progress = (Time.time - startAlphaTime) / fadeDuration;
	
	        if (Progress >= 1) {
	            //Fade is completed           
				newAlpha = endAlpha;
				// Clearing the start time ends the fade, so later frames leave the widget colours
				// alone.
				startAlphaTime = 0;
				if(endAlpha == 0){
					myPanel.gameObject.SetActive(false);
				}
			} else{
				newAlpha = startAlpha*(1-Progress) + endAlpha*Progress;
			}
			
			i=0;
			while(i<AllSprts.Length){
				Color sprtCol = AllSprts[i].color;
				sprtCol.a = newAlpha;
				AllSprts[i].color = sprtCol;
				
				i++;
			}
			i=0;
			while(i<AllLBLs.Length){
				Color lblCol = AllLBLs[i].color;
				lblCol.a = newAlpha;
				AllLBLs[i].color = lblCol;
				
				i++;
			}
		}
	}
	void ctrlBTTNs(){
		bool HoldState2 = false;
		
		if(AllBttns.Length>0){
			
			// HoldState2 is true when the panel is half transparent or less; buttons are then
			// disabled and labels hidden.
			if(myPanel.alpha <= 0.5f){HoldState2 = true;}
			
			if(myPanel.alpha != 0){ //allways show ui if shown
				int i = 0;
				while(i<AllLBLs.Length){
					Color lblCol = AllLBLs[i].color;
					lblCol.a = myPanel.alpha;
	        		AllLBLs[i].color = lblCol;       
				
					i++;
				}
			}
			  
			if(HoldState2 != HoldState){//only do this when state changes
				print("Alpha_IN:ChangeState:"+HoldState2);
				HoldState = HoldState2;
				int i = 0;
				while(i<AllBttns.Length){
					AllBttns[i].isEnabled = !HoldState2;
					i++;
				}
				
				i=0;
				while(i<AllLBLs.Length){
					AllLBLs[i].enabled = !HoldState2;
					i++;
				}
				// Rebuilding the draw calls and updating the panel makes the enabled changes show
				// on screen at once.
				myPanel.RebuildAllDrawCalls();
				myPanel.Update();
			}
		}
	}
	
	public void startAlphaIN(){
		// Collecting the widgets again picks up children added since Start before the fade begins.
		AllBttns = GetComponentsInChildren<UIButton>();
		AllSprts = GetComponentsInChildren<UISprite>();
		AllLBLs = GetComponentsInChildren<UILabel>();
		
		print("=====TEST START=====");
		startAlpha = 0f;
		endAlpha = 1f;
		startAlphaTime = Time.time;		
	}
	public void startAlphaOUT(){
		AllBttns = GetComponentsInChildren<UIButton>();
		AllSprts = GetComponentsInChildren<UISprite>();
		AllLBLs = GetComponentsInChildren<UILabel>();
		
		print("======TEST END======");
		startAlpha = 1f;
		endAlpha = 0f;
		startAlphaTime = Time.time;
	}
}
