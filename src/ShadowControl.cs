using UnityEngine;

public class ShadowControl : MonoBehaviour {
	
	public GameObject player;
	

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Follows the player on x and z only. y stays put, so the shadow stays on the ground while
		// the player falls.
		Vector3 zPos = transform.position;
		zPos.z = player.transform.position.z;
		transform.position = zPos;
		Vector3 xPos = transform.position;
		xPos.x = player.transform.position.x;
		transform.position = xPos;
	}
}
