/*
 * Shows the result screen. It raises the saved best distance and coins from this run's values,
 * fills the labels, adds the run to the lifetime totals and picks a background by how the run
 * ended. After 1.5 seconds it instantiates one gacha prefab per box earned, each only once the
 * previous one is gone. Other methods load scenes after a delay, open share or more-games links,
 * or quit on Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultDirector : MonoBehaviour {
	
	public UILabel recordObj;
	public UILabel bestObj;
	public UILabel recordCoinObj;
	public UILabel bestCoinObj;
	public GameObject rankingObj;
	public GameObject gachaObj;
	public GameObject gachaObjNow;
	
	public GameObject[] backPictureObj;	//うれしい、悲しい、死
	
	public CalneniaAdManager ad;
	public CalneniaWebView web;
	public CalneniaWebView tweet;
	
	

    private Dictionary<string, string> APP_IDS = new Dictionary<string, string>();
    private RevMob revmob = null;
	private bool gachaFlag = false;
	private int gachaCount = 0;
	
    /// <summary>
    /// RevMob starts only for non-Japanese languages; goMoreGames makes the same check, since
    /// revmob stays null otherwise.
    /// </summary>
    public virtual void Awake ()
	{
		if(Application.systemLanguage.ToString() !="Japanese"){
			
		    APP_IDS["Android"] = "YOUR_REVMOB_ANDROID_APP_ID";
		    APP_IDS["IOS"] = "YOUR_REVMOB_IOS_APP_ID";
	
		    Debug.Log("[RevMob Sample App - JavaScript] Starting Session");
		    revmob = RevMob.Start(APP_IDS, "GameObject");
		}
        
	}

	// Use this for initialization
	public virtual void Start () {
		
		PlayerPrefs.SetInt("ad",1);	//AD挿入
		Application.targetFrameRate = 60;
		
		// Bests are raised before the labels are filled, so a new record shows as both the record
		// and the best.
		if(PlayerPrefs.GetInt("distNow",0) > PlayerPrefs.GetInt("best",0))
		{
			PlayerPrefs.SetInt("best",PlayerPrefs.GetInt("distNow",0));
		}
		if(PlayerPrefs.GetInt("gameCoinNow",0) > PlayerPrefs.GetInt("bestCoin",0))
		{
			PlayerPrefs.SetInt("bestCoin",PlayerPrefs.GetInt("gameCoinNow",0));
		}
		
		// whatDie 0 hides backPictureObj[0], and any other value hides [1];
		// PlayerControl.DelPlayer writes this value.
		if(PlayerPrefs.GetInt("whatDie",0) == 0){
			backPictureObj[0].SetActive(false);
		}else{
			backPictureObj[1].SetActive(false);
		}
		
		
		
		recordObj.text = PlayerPrefs.GetInt("distNow",0).ToString();
		bestObj.text = PlayerPrefs.GetInt("best",0).ToString();
		
		recordCoinObj.text = PlayerPrefs.GetInt("gameCoinNow",0).ToString();
		bestCoinObj.text = PlayerPrefs.GetInt("bestCoin",0).ToString();
		
		// Adds this run's distance and coins to the lifetime totals.
		PlayerPrefs.SetInt("total",PlayerPrefs.GetInt("total",0) + PlayerPrefs.GetInt("distNow",0));
		PlayerPrefs.SetInt("totalCoin",PlayerPrefs.GetInt("totalCoin",0) + PlayerPrefs.GetInt("gameCoinNow",0));
		
		gachaCount = PlayerPrefs.GetInt("boxNow",0);
		StartCoroutine_Auto(GetGacha());
		
		rankingObj.active = false;
	}
	
	/// <summary>
	/// Left-pads to four digits: 7 gives "0007", 42 gives "0042", and 12345 stays as it is.
	/// </summary>
	public virtual string GoKeta(int num)
	{
		if(10 > num)
		{
			return "000" + num.ToString();
		}else if(100 > num)
		{
			return "00" + num.ToString();
		}else if(1000 > num)
		{
			return "0" + num.ToString();
		}else
		{
			return num.ToString();
		}
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(Input.GetKey(KeyCode.Escape)){
			Application.Quit();
		}
		
		if(gachaFlag)
		{
			if(0 < gachaCount)
			{
				// A new gacha is spawned only after the previous instance has been destroyed
				// (Unity's null check), so boxes open one at a time.
				if(gachaObjNow == null)
				{
					gachaObjNow = (GameObject)Instantiate(gachaObj);
					gachaCount--;
				}
			}
		}
	}
	
	
	public virtual void success(bool flug){}
	
	public virtual IEnumerator GetGacha()
	{
		yield return new WaitForSeconds(1.5f);
		gachaFlag = true;
	}
	
	public virtual IEnumerator goGameCenter()
	{
		
		yield return new WaitForSeconds(0.1f);
	}
	
	public virtual IEnumerator goGameCenter2()
	{
		
		yield return new WaitForSeconds(0.1f);
	}
	
	public virtual IEnumerator goGame()
	{
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("game");
	}
	
	public virtual IEnumerator goBack()
	{
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("title");
	}
	
	public virtual void goMoreGames()
	{
		if(Application.systemLanguage.ToString() !="Japanese"){
			revmob.OpenAdLink();
		
		}else{
			AppC.Initialize();
		}
		
	}
	
	public virtual void goTweet()
	{
		// Both branches build a tweet-intent URL with the distance inserted into localized,
		// percent-encoded text.
		if(Application.systemLanguage.ToString() !="Japanese")
			Application.OpenURL("http://twitter.com/intent/tweet?text=I%20ran%20"+ PlayerPrefs.GetInt("distNow",0).ToString() +"m%20in%20RPS%20DASH%20https%3a%2f%2fplay%2egoogle%2ecom%2fstore%2fapps%2fdetails%3fid%3dcom%2eexample%2ejanken"); 
		else
			Application.OpenURL("http://twitter.com/intent/tweet?text=%e3%81%98%e3%82%83%e3%82%93%e3%81%91%e3%82%93%e3%83%80%e3%83%83%e3%82%b7%e3%83%a5%e3%81%a7" + PlayerPrefs.GetInt("distNow",0).ToString() +"m%e8%b5%b0%e3%81%a3%e3%81%9f%e3%82%88%ef%bc%81https%3a%2f%2fplay%2egoogle%2ecom%2fstore%2fapps%2fdetails%3fid%3dcom%2eexample%2ejanken");
	}
}
