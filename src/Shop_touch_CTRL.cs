/*
 * Turns a horizontal swipe on the first touch into one item rotation in GUIManager per touch. It
 * stays disabled from Start until setSwipeEnabled turns it on. setSwipeQuads chooses between the
 * store's single row and two customize rows split by screen half.
 */
using UnityEngine;

public class Shop_touch_CTRL : MonoBehaviour
{
	public static Shop_touch_CTRL instance; 
	
	public Vector2 swipeDistance = new Vector2(20f, 20f);			// minimum distance required to register as a swipe
	public float swipeSensitivty = 2f;
	
	private Vector2 touchStartPosition;
	private bool acceptInput;
	private bool swipeToChangeItems;
	private int numQuads = 1;
	
	public void Awake()
	{
		swipeToChangeItems = true;
		instance = this;
	}
	
	void Start () 
	{
		this.enabled = false;
	}
    
	void Update () 
	{
		if(this.enabled == true)
		{
			if(Input.touchCount >= 1)
			{
				Touch curTouch = Input.GetTouch(0);
				if(curTouch.phase == TouchPhase.Began)
				{
					touchStartPosition = curTouch.position;
					acceptInput = true;
				}
				else if(curTouch.phase == TouchPhase.Moved)
				{
					if(acceptInput == true)
					{
						Vector2 offset = curTouch.position - touchStartPosition;
						
						// Setting x to 1 avoids dividing by zero. The slope |dy/dx| must be under
						// 1/swipeSensitivty, 0.5 by default, so an offset of (30, 10), with 30
						// over 20, rotates right.
						if(offset.x == 0)offset.x = 1f;
						float tanHype = Mathf.Abs(offset.y / offset.x);
						if(tanHype < (1f/swipeSensitivty))
						{
							if(Mathf.Abs(offset.x) > swipeDistance.x)
							{
								if(swipeToChangeItems == true)
								{
									bool RotateDir = offset.x > 0? true : false;
									
									if(numQuads > 1)
									{
										// Touch y counts up from the bottom, so a touch starting
										// in the lower half rotates row 0.
										if(touchStartPosition.y <= Screen.height / 2)
										{
											GUIManager.instance.rotateCustomizeItem(RotateDir, 0);
										}
										else
										{
											GUIManager.instance.rotateCustomizeItem(RotateDir, 1);
										}
									}
									else
									{
										GUIManager.instance.rotateStoreItem(RotateDir);
									}
									acceptInput = false;
								}
							}
						}
					}
				}
			}
		}
	}
	
	public void setSwipeEnabled(bool inShop)
	{
		this.enabled = inShop;
	}
	
	public void setSwipeQuads(int inNum)
	{
		numQuads = inNum;
	}
}
