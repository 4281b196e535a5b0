/*
 * On Awake, hides the Japanese object unless the system language is Japanese; otherwise hides the
 * English one.
 */
using UnityEngine;

public class SpriteLocalize : MonoBehaviour {
	
	public GameObject objJPN;
	public GameObject objENG;
	
	// Use this for initialization
	public virtual void Awake () {
		
		if(Application.systemLanguage.ToString() !="Japanese"){
			objJPN.SetActive(false);
		}else{
			objENG.SetActive(false);
		}
		
		
	}
	
}
