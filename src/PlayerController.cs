using UnityEngine;
using System.Collections;

/// <summary>
/// The runner: three lanes, jump, slide, sprint and the power-ups it carries. It stays in place
/// while the world moves past it, and stays disabled until a run starts. Swipes (or the arrow keys)
/// steer it.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController instance;
	
	public GameObject coinMagnetTrigger;
	public bool autoJump = false;
	public bool isDead = false;
	public bool isSprinting = false;
	
	public float laneWidth = 2f;
	public float laneChangeSpeed = 15f;
	public float jumpHeight = 2.5f;
	public float jumpTime = 0.7f;
	public float slideTime = 0.7f;
	public float flyHeight = 4f;
	public float swipeDistance = 50f;
	
	int currentSlot = 1;
	float groundY;
	float jumpStart = -1f;
	float slideEnd = -1f;
	bool flying = false;
	bool enableColliderOnLanding = false;
	Vector2 touchStart;
	bool swipeUsed = true;
	BoxCollider thisCollider;
	PlayerAnimation playerAnimation;
	Vector3 colliderCenter;
	Vector3 colliderSize;
	
	/// <summary>
	/// Sets up at once, so a player respawned just before a run starts is ready for it.
	/// </summary>
	void Awake()
	{
		instance = this;
		groundY = transform.position.y;
		thisCollider = GetComponent<BoxCollider>();
		playerAnimation = GetComponent<PlayerAnimation>();
		colliderCenter = thisCollider.center;
		colliderSize = thisCollider.size;
		
		playerAnimation.init();
		playerAnimation.idle();
		enabled = false;
	}
	
	void Update()
	{
		if(isDead) return;
		readInput();
		
		Vector3 pos = transform.position;
		pos.x = Mathf.MoveTowards(pos.x, (currentSlot-1)*laneWidth, laneChangeSpeed*Time.deltaTime);
		
		if(flying)
		{
			pos.y = Mathf.MoveTowards(pos.y, groundY+flyHeight, laneChangeSpeed*Time.deltaTime);
		}
		else if(jumpStart >= 0)
		{
			// A parabola that lands after jumpTime.
			float t = (Time.time-jumpStart)/jumpTime;
			if(t >= 1f)
			{
				jumpStart = -1f;
				pos.y = groundY;
				landed();
			}
			else
			{
				pos.y = groundY+4f*jumpHeight*t*(1f-t);
			}
		}
		else
		{
			pos.y = Mathf.MoveTowards(pos.y, groundY, laneChangeSpeed*Time.deltaTime);
		}
		transform.position = pos;
		
		if(slideEnd >= 0 && Time.time >= slideEnd)
		{
			slideEnd = -1f;
			thisCollider.center = colliderCenter;
			thisCollider.size = colliderSize;
			playerAnimation.run();
		}
	}
	
	public void readInput()
	{
		if(Input.GetKeyDown(KeyCode.LeftArrow)) swipe(-1, 0);
		if(Input.GetKeyDown(KeyCode.RightArrow)) swipe(1, 0);
		if(Input.GetKeyDown(KeyCode.UpArrow)) swipe(0, 1);
		if(Input.GetKeyDown(KeyCode.DownArrow)) swipe(0, -1);
		
		if(Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if(touch.phase == TouchPhase.Began)
		{
			touchStart = touch.position;
			swipeUsed = false;
		}
		else if(touch.phase == TouchPhase.Moved && !swipeUsed)
		{
			Vector2 delta = touch.position-touchStart;
			if(Mathf.Abs(delta.x) < swipeDistance && Mathf.Abs(delta.y) < swipeDistance) return;
			swipeUsed = true;
			if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				swipe((delta.x > 0) ? 1 : -1, 0);
			else
				swipe(0, (delta.y > 0) ? 1 : -1);
		}
	}
	
	void swipe(int x, int y)
	{
		if(x != 0)
		{
			doChangeLane(x);
		}
		else if(y > 0)
		{
			if(!inAir())
				EduCTRL.instance.addDelayMissionItem("JUMP");
			jump(false);
		}
		else
		{
			slide();
		}
	}
	
	public int getCurrentSlotInt()
	{
		return currentSlot;
	}
	
	public void doChangeLane(int dir)
	{
		if(dir == 0) return;
		int slot = Mathf.Clamp(currentSlot+dir, 0, 2);
		if(slot == currentSlot) return;
		currentSlot = slot;
		
		if(dir < 0)
			playerAnimation.moveLeft();
		else
			playerAnimation.moveRight();
		EduCTRL.instance.DropAnimalColor(0.3f);
	}
	
	public bool inAir()
	{
		return jumpStart >= 0 || flying;
	}
	
	/// <summary>
	/// A jump from the ground; forced jumps (the obstacle triggers) also restart one in the air.
	/// </summary>
	public void jump(bool forced)
	{
		if(isDead || flying) return;
		if(jumpStart >= 0 && !forced) return;
		
		endSlide();
		jumpStart = Time.time;
		playerAnimation.jump();
	}
	
	public void slide()
	{
		if(isDead || inAir() || slideEnd >= 0) return;
		EduCTRL.instance.addDelayMissionItem("SLIDE");
		slideEnd = Time.time+slideTime;
		thisCollider.size = new Vector3(colliderSize.x, colliderSize.y/2, colliderSize.z);
		thisCollider.center = new Vector3(colliderCenter.x, colliderCenter.y-colliderSize.y/4, colliderCenter.z);
		playerAnimation.slide();
	}
	
	void endSlide()
	{
		if(slideEnd < 0) return;
		slideEnd = -1f;
		thisCollider.center = colliderCenter;
		thisCollider.size = colliderSize;
	}
	
	void landed()
	{
		if(enableColliderOnLanding)
		{
			enableColliderOnLanding = false;
			thisCollider.enabled = true;
		}
		playerAnimation.run();
	}
	
	/// <summary>
	/// Out of a pit with god mode or invincibility on: the collider comes back on landing.
	/// </summary>
	public void godModeJump()
	{
		enableColliderOnLanding = true;
		jump(true);
	}
	
	public void setSprint(bool sprint)
	{
		isSprinting = sprint;
	}
	
	public void trySetCamParent()
	{
		CameraController.instance.trySetParent();
	}
	
	public void HappyRun()
	{
		playerAnimation.HappyRun();
	}
	
	/// <summary>
	/// A wrong answer's animal knocks the runner: a stumble and a camera shake.
	/// </summary>
	public void obstacleCollision(Transform obstacle, Vector3 point)
	{
		playerAnimation.Stumble();
		CameraController.instance.shake();
	}
	
	public void coinCollected()
	{
		AudioManager.playOneShot("KGSFX_Coin");
	}
	
	public void activatePowerUp(PowerUpTypes powerUp, bool active)
	{
		if(powerUp == PowerUpTypes.CoinMagnet || powerUp == PowerUpTypes.All)
			coinMagnetTrigger.SetActive(active);
		if(powerUp == PowerUpTypes.Rocket || powerUp == PowerUpTypes.All)
		{
			flying = active;
			if(active)
				playerAnimation.fly();
			else if(!isDead)
				playerAnimation.run();
		}
	}
	
	public void gameOver(GameOverType gameOverType)
	{
		jumpStart = -1f;
		flying = false;
		enabled = false;
	}
}
