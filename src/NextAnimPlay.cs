using UnityEngine;

public class NextAnimPlay : MonoBehaviour {

	public string nextAnim;

	// Use this for initialization
	public virtual void Start () { 
		// Starts nextAnim only after the animation already playing on this object has finished.
		animation.PlayQueued(nextAnim, QueueMode.CompleteOthers);
	}
}
