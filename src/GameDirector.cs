using UnityEngine;
using System.Collections;

/// <summary>
/// The game scene's director: counts the run's distance, coins and boxes, and ends the run.
/// </summary>
public class GameDirector : MonoBehaviour {
	
	public bool endFlug = true;	//走っている間はtrue
	
	private GameObject playerObj;
	private int sceneNow = 1;	//1:走行中 2:終了
	private int distNow;
	private int gameCoinNow;
	private int boxNow;
	
	// Use this for initialization
	public virtual void Start () {
		playerObj = GameObject.Find("bou00");
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The distance counts only while the run goes on, in whole metres of the player's z.
		if(endFlug)
		{
			distNow = (int)playerObj.transform.position.z;
		}
	}
	
	public virtual int GetScene()
	{
		return sceneNow;
	}
	
	public virtual void AddCoin(int num)
	{
		gameCoinNow = gameCoinNow + num;
	}
	
	public virtual void AddBox(int num)
	{
		boxNow = boxNow + num;
	}
	
	/// <summary>
	/// Leaves scene 1, stores the run for the result screen and loads it after 1.2 s.
	/// </summary>
	public virtual IEnumerator GameFinish()
	{
		sceneNow = 2;
		PlayerPrefs.SetInt("distNow",distNow);
		PlayerPrefs.SetInt("gameCoinNow",gameCoinNow);
		PlayerPrefs.SetInt("boxNow",boxNow);
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("result");
	}
}
