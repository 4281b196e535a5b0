/*
 * Runs the title screen: hides the ranking object, shows the new marker only when friendNew is
 * set, and quits on Escape. Button coroutines start the game or the shop after a wipe animation,
 * or slide the how-to panel in and out. While the panel is open, howtoNow blocks every other
 * button.
 */
using UnityEngine;
using System.Collections;

public class TitleDirector : MonoBehaviour {
	
	public GameObject rankingObj;
	public GameObject newObj;
	public GameObject howtoObj;
	public GameObject wipeObj;
	
	
	public CalneniaAdManager ad;
	public CalneniaWebView web;
	
	
	private bool howtoNow = false;
	
	// Use this for initialization
	public virtual void Awake () {
		Application.targetFrameRate = 60;
		rankingObj.active = false;
		if(PlayerPrefs.GetInt("friendNew",0) == 0)
		{
			newObj.SetActive(false);
		}
		
		// Marks body 0 as owned on every title load.
		PlayerPrefs.SetInt("getBody0",1);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
		
	}
	
	public virtual IEnumerator goGameCenter()
	{
		if(!howtoNow)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual IEnumerator goGame()
	{
		if(!howtoNow)
		{
			wipeObj.animation.Play("wipe_in");
			yield return new WaitForSeconds(1.2f);
			Application.LoadLevel("game");
		}
	}
	
	public virtual IEnumerator goHowto()
	{
		if(!howtoNow)
		{
			yield return new WaitForSeconds(0.1f);
			howtoObj.animation.Play("howTo_pan_in");
			howtoNow = true;
		}
	}
	
	public virtual IEnumerator goBackTitle()
	{
		if(howtoNow)
		{
			yield return new WaitForSeconds(0.1f);
			howtoObj.animation.Play("howTo_pan_out");
			howtoNow = false;
		}
	}
	
	public virtual void goCalnenia()
	{
		if(!howtoNow)
		{
			// A non-Japanese system language opens a link; Japanese hides the ad and shows the app
			// list.
			if(Application.systemLanguage.ToString() !="Japanese")
			{
				Application.OpenURL("http://apps.example");
			}else{
				
				ad.Hide();
				web.ShowAppList();
			}
		}
	}
	
	public virtual IEnumerator goFriend()
	{
		if(!howtoNow)
		{
			wipeObj.animation.Play("wipe_in");
			yield return new WaitForSeconds(1.2f);
			// The new marker is cleared only when the shop actually loads.
			PlayerPrefs.SetInt("friendNew",0);
			Application.LoadLevel("shop");
		}
	}
	
}
