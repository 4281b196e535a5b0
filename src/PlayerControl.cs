/*
 * Moves the player forward each frame and shifts it one lane on a horizontal swipe. Every 100
 * units it moves the road segment just passed ahead, with a difficulty level. It drops the player
 * back to the ground after a clone is lost, counts down the magnet, and starts the director's
 * finish when a hit comes with no clones left. RoadControl.GetItem calls AddMagnet and AddPlayer.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public float plSpeed = 10;
	public RoadControl[] road;
	public bool isMoveOK = true;

	public float flicNum = 8;
	public GameObject magnet;
	public GameObject[] bunsin;
	public GameDirector gameDirectorObj;

	private bool isMoveLeft;
	private bool isMoveRight;
	private bool isMoveDown;
	private float plDownSpeed;

	private int plPosition;
	private int plPositionCount = 1;
	private int plPositionCountBonus = 5;

	private float plPositionOld;

	private int roadNow;
	
	
	private Vector2 inputNow;
	private bool inputFlug = false;
	
	private int bunsinNow;
	
	public float magnetTime = 10.0f;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(isMoveOK)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(inputFlug == false)
				{
					inputNow = Input.mousePosition;
				}
				inputFlug = true;
			}
			if(Input.GetMouseButtonUp(0))
			{
				inputFlug = false;
			}
			
			if(inputFlug == true)
			{
				// Checked every frame while the button is held, so a swipe registers as soon as it
				// passes flicNum pixels, before release.
				FlicVector(inputNow,Input.mousePosition);
			}
			
			if(isMoveLeft)
			{
				transform.Translate(-10 * Time.deltaTime ,0,0);	
				// The move ends once x is one unit past the start lane: x is snapped to the lane
				// index and input is cleared, so one swipe moves one lane.
				if(transform.position.x < plPositionOld -1)
				{
					isMoveLeft = false;
					plPosition--;
					Vector3 leftPos = transform.position;
					leftPos.x = plPosition;
					transform.position = leftPos;
					inputFlug = false;
				}
					
			
			}
			if(isMoveRight)
			{
				transform.Translate(10 * Time.deltaTime,0,0);
				if(transform.position.x > plPositionOld +1)
				{
					isMoveRight = false;
					plPosition++;
					Vector3 rightPos = transform.position;
					rightPos.x = plPosition;
					transform.position = rightPos;
					inputFlug = false;
				}
			
			}
			
			
			transform.Translate(0,0,plSpeed * Time.deltaTime);
			
			// Counts 1–4 send level 0, counts 6–9 level 1, counts above 10 level 2, and each
			// multiple of 5 level 3. Segments alternate between road[0] and road[1].
			if(transform.position.z > plPositionCount * 100 + 5)
			{
				if (plPositionCount == plPositionCountBonus){
					road[roadNow].MoveRoad(3);
					plPositionCountBonus = plPositionCountBonus + 5;
				}
				else if(plPositionCount > 10)
				{
					road[roadNow].MoveRoad(2);
				}else if(plPositionCount > 5)
				{
					road[roadNow].MoveRoad(1);
				}else if(plPositionCount > 0)
				{
					road[roadNow].MoveRoad(0);
				}
				
				if(roadNow == 0) roadNow = 1;
				else roadNow = 0;
				
				plPositionCount++;
			}
		
		
		}
		
		
		if(isMoveDown)
		{
			if(transform.position.y > 0)
			{
				transform.Translate(0,-1* plDownSpeed * Time.deltaTime ,0);
				// Fall speed grows by 0.2 per frame until y reaches 0; landing restores the Player
				// tag.
				plDownSpeed = plDownSpeed + 0.2f;
			}else
			{
				Vector3 groundPos = transform.position;
				groundPos.y = 0;
				transform.position = groundPos;
				gameObject.tag = "Player";
				isMoveDown = false;
			}
		}
		
		
		if(magnet.activeSelf)
		{
			
			magnetTime = magnetTime - Time.deltaTime;
			if(magnetTime <= 0)
			{
				magnet.SetActive(false);
			}
		}
	}
	
	public virtual void FlicVector(Vector2 down,Vector2 up)
	{
		// Lanes run from -1 to 1, so a left swipe is ignored in lane -1 and a right swipe in lane
		// 1.
		if(down.x > up.x + flicNum && plPosition >-1)
		{
			isMoveLeft = true;
			isMoveRight = false;
			plPositionOld = plPosition;
		}
		
		if(down.x < up.x - flicNum && plPosition <1)
		{
			isMoveLeft = false;
			isMoveRight = true;
			plPositionOld = plPosition;
		}
	}
	
	public virtual void AddPlayer(int num)
	{
		
		for(int i = 0;i < num;i++)
		{
			bunsin[i].SetActive(true);
		}
		bunsinNow = num;
	}
	
	public virtual void DelPlayer(int num)
	{
		if(bunsinNow > 0)
		{
			bunsin[bunsinNow -1].SetActive(false);
			bunsinNow--;
			plDownSpeed = 0;
			// Losing a clone lifts the player 1.3 units and tags it Bunsin until the fall lands.
			transform.Translate(0,1.3f,0);
			isMoveDown = true;
			gameObject.tag = "Bunsin";
		}else if(bunsinNow == 0)
		{
			gameDirectorObj.endFlug = false;
			gameObject.SetActive(false);
			isMoveOK = false;
            // Stores the cause, which the result screen uses to choose its background, before the
            // finish coroutine runs.
            PlayerPrefs.SetInt("whatDie",num);
			gameDirectorObj.StartCoroutine_Auto(gameDirectorObj.GameFinish());
			
		}
	}
	
	public virtual void AddMagnet(int num)
	{
		magnet.SetActive(true);
		// For example, AddMagnet(2) gives 20 seconds of magnet.
		magnetTime = num * 10.0f;
		
	}
}
