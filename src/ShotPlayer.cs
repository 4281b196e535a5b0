/*
 * Waits one frame after spawning, then gives the rigidbody a one-off impulse of (x, y, z).
 */
using UnityEngine;
using System.Collections;

public class ShotPlayer : MonoBehaviour {
	public float x = 1;
	public float y = 1;
	public float z = 1;
	
	public virtual IEnumerator Start () {
		yield return null;
		rigidbody.AddForce(new Vector3(x,y,z), ForceMode.Impulse);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
}
