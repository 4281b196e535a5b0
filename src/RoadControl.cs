/*
 * Lays out one road segment. Each reset reopens three doors, marks one at random with the OK tag
 * and shows its matching panel, shows one item, and resets the hazard and coin roots for the
 * level. MoveRoad jumps the segment 200 units ahead before resetting, and GetItem applies the
 * shown item's effect to the player or the director.
 */
using UnityEngine;

public class RoadControl : MonoBehaviour {
	public GameObject[] door;
	public GameObject[] panel;
	public GameObject[] item;
	
	public GameObject effPickup;
	
	public CoinMainRootControl coin;
	
	public KiraiRootControl[] kiraiRoot;
	
	public PlayerControl playerObj;
	public GameDirector gameDirectorObj;
	
	private int[] itemList;
	private int[] coinBonusList;

	private float num;
	
	private int coinLevel;
	private int magnetLevel;
	private int bunsinLevel;
	
	private int itemNow;
	


	// Use this for initialization
	public virtual void Start () {
		
		coinBonusList = new int[]{50,100,200,400,800,1600};
		
		// Maps draw slots to item indices (0 coin bonus, 1 magnet, 2 AddPlayer, 3 box). Magnet or
		// clone slots that are still at level 0 fall back to the coin bonus.
		itemList = new int[4];
		itemList[0] = 0;
		itemList[1] = 0;
		itemList[2] = 0;
		itemList[3] = 3;
		
		if(PlayerPrefs.GetInt("MagnetLevel",0) > 0)
		{
			itemList[1] = 1;
		}
		
		if(PlayerPrefs.GetInt("BunsinLevel",0) > 0)
		{
			itemList[2] = 2;
		}

		
		coinLevel = PlayerPrefs.GetInt("CoinLevel",0);
		magnetLevel = PlayerPrefs.GetInt("MagnetLevel",0);
		bunsinLevel = PlayerPrefs.GetInt("BunsinLevel",0);
		
		gameDirectorObj = (GameDirector)GameObject.Find("Main Camera").GetComponent("GameDirector");
		

	
		playerObj = (PlayerControl)GameObject.Find("bou00").GetComponent("PlayerControl");
		
		ResetRoad(0);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void MoveRoad(int level){
		transform.Translate(0,0,200);
		ResetRoad(level);
	}
		
	public virtual void ResetRoad(int level)
	{
		door[0].SetActive(true);
		door[1].SetActive(true);
		door[2].SetActive(true);
		panel[0].SetActive(false);
		panel[1].SetActive(false);
		panel[2].SetActive(false);
		item[0].SetActive(false);
		item[1].SetActive(false);
		item[2].SetActive(false);
		item[3].SetActive(false);
		effPickup.SetActive(false);
		// Each of the three doors becomes the OK door with about a one-third chance.
		num = Random.value;
		
		if(num < 0.333f)
		{
			door[0].tag = "NG";
			door[1].tag = "NG";
			door[2].tag = "OK";
			panel[0].SetActive(true);
		}else if(num < 0.666f)
		{
			door[0].tag = "OK";
			door[1].tag = "NG";
			door[2].tag = "NG";
			panel[1].SetActive(true);
		}else
		{
			door[0].tag = "NG";
			door[1].tag = "OK";
			door[2].tag = "NG";
			panel[2].SetActive(true);
		}
		
		// The door draw is reused here: below 0.5 it always shows item 0. Otherwise a fresh draw
		// picks slot 0 at 30%, slot 1 at 32.5%, slot 2 at 32.5% and slot 3 at 5%.
		if(num< 0.5f){
			itemNow = 0;
			item[itemNow].SetActive(true);	
		}else{
		
		num = Random.value;
		if(num <0.3f)
		{
			itemNow = itemList[0];
		}else if(num < 0.625f)
		{
			itemNow = itemList[1];
		}else if(num < 0.95f)
		{
			itemNow = itemList[2];
		}else
		{
			itemNow = itemList[3];
		}
		
		item[itemNow].SetActive(true);
		
		}
		
		foreach(KiraiRootControl aKiraiRoot in kiraiRoot){
			aKiraiRoot.Reset(level);
		}
		coin.Reset(level);
	}
	
	public virtual void GetItem()
	{
		if(itemNow == 0)
		{
			// coinLevel indexes coinBonusList directly, so level 2 awards 200 coins.
			gameDirectorObj.AddCoin(coinBonusList[coinLevel]);
		}else if(itemNow == 1)
		{
			playerObj.AddMagnet(magnetLevel);
		}else if(itemNow == 2)
		{
			playerObj.AddPlayer(bunsinLevel);
		}else if(itemNow == 3)
		{
			gameDirectorObj.AddBox(1);
		}
		
		item[itemNow].SetActive(false);
		effPickup.SetActive(true);
	}
}
