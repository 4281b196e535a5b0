/*
 * Switches between menu panels: each button plays the current panel's out clip, then its own
 * panel's in clip, and records that panel as current.
 */
using UnityEngine;

public class UIMultiMenu : MonoBehaviour {
	
	public GameObject[] menuObj;
	public string[] menuInAnimName;
	public string[] menuOutAnimName;
	public int menuNum = 0;
	
	public virtual void menuButton00()
	{
		// Pressing the current panel's button does nothing, so its in clip is not replayed.
		if(menuNum != 0)
		{
			menuObj[menuNum].animation.Play(menuOutAnimName[menuNum]);
			menuNum = 0;
			menuObj[menuNum].animation.Play(menuInAnimName[menuNum]);
		}
	}
	
	public virtual void menuButton01()
	{
		if(menuNum != 1)
		{
			menuObj[menuNum].animation.Play(menuOutAnimName[menuNum]);
			menuNum = 1;
			menuObj[menuNum].animation.Play(menuInAnimName[menuNum]);
		}
	}
	
	public virtual void menuButton02()
	{
		if(menuNum != 2)
		{
			menuObj[menuNum].animation.Play(menuOutAnimName[menuNum]);
			menuNum = 2;
			menuObj[menuNum].animation.Play(menuInAnimName[menuNum]);
		}
	}
	
}
