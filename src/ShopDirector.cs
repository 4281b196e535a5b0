using UnityEngine;
using System.Collections;

public class ShopDirector : MonoBehaviour {
	
	

	// Use this for initialization
	public virtual void Start () {
		
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	/// <summary>
	/// Loads the title scene after a 1.2 s wait.
	/// </summary>
	public virtual IEnumerator goBack()
	{
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("title");
	}

}
