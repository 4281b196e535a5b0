/*
 * Sets the localization language from the system language at Start, using English for anything
 * other than Japanese; englishOn forces English.
 */
using UnityEngine;

public class UIAutoLocalize : MonoBehaviour {

	public bool englishOn = false;
	
	public virtual void Start () {
		if(Application.systemLanguage.ToString() !="Japanese")
		{
			Localization.instance.currentLanguage = "English";
		}else
		{
			Localization.instance.currentLanguage = "Japanese";
		}
		
		if(englishOn)
		{
			Localization.instance.currentLanguage = "English";
		}
	}
	
	public virtual void Update () {
	
	}
}
