/*
 * Coin pot that starts moving once the player or the coin magnet touches it. It is reparented to
 * the player and moved to local point (0,1,0) at collectSpeed per frame. On arrival it reports the
 * coin and deactivates, then returns to its starting local position. Awake disables the component,
 * and the enabled flag then serves as the "being collected" state.
 */
using UnityEngine;

public class CoinObject_PotOfGold : CollidableObject {
	
	public float collectSpeed;
	
	private int coinValue;
	
	private int 		playerLayer;
	private int 		coinMagnetLayer;
	private Vector3 	collectPoint;
	private Vector3 	startLocalPosition;
	private GameManager gameManager;
	
	
	public override void init() {
		base.init();
		objectType = ObjectType.Coin;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		playerLayer			= LayerMask.NameToLayer("Player");
		coinMagnetLayer 	= LayerMask.NameToLayer("CoinMagnet");
		collectPoint 		= new Vector3(0,1,0);
		// Saved so the pot can return to its original spot after collection.
		startLocalPosition 	= thisTransform.localPosition;
		this.enabled = false;
	}

    public void Update()
    {
        if (thisTransform.localPosition != collectPoint)
        {
            thisTransform.localPosition = Vector3.MoveTowards(thisTransform.localPosition, collectPoint, collectSpeed);
        }
        else
        {
			PlayerController.instance.coinCollected();
			CoinGUICollection.instance.coinCollected(coinValue);
			
			this.enabled = false;
			
			collidableDeactivation();
			thisTransform.localPosition = startLocalPosition;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == playerLayer || other.gameObject.layer == coinMagnetLayer)
        {
            // Checking enabled stops a second trigger from collecting the pot again while it is
            // already moving.
            if (this.enabled == false)
            {
                collectCoin();
            }
        }
    }
	
	public void collectCoin(){
		// The GUI receives 100 times GameManager.coinCollected's result; a return of 2 gives 200.
		coinValue = 100*GameManager.instance.coinCollected();
		EduCTRL.AddMissionValue("POTOFGOLD", 1);
		
		// Reparenting makes collectPoint relative to the player, so the pot follows the player as
		// it moves.
		thisTransform.parent = PlayerController.instance.transform;
        this.enabled = true;
	}
	
}
