/*
 * Plays the configured clip on another object's Animation when PlayAnim is invoked.
 */
using UnityEngine;

public class AnimPlay : MonoBehaviour {

	public GameObject obj;
	public string animationName;

	public virtual void PlayAnim () {
		obj.animation.Play(animationName);
	}
}
