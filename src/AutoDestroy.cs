/*
 * Restarts three alpha tweens from their beginning on Start; DestroyThis removes the whole game
 * object, children included.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	// Use this for initialization
	public TweenAlpha MyAlpha;
	public TweenAlpha ChildAlpha;
	public TweenAlpha ChildAlpha2;

	void Start() {
		MyAlpha.ResetToBeginning();
		MyAlpha.Play();

		ChildAlpha.ResetToBeginning();
		ChildAlpha.Play();

		ChildAlpha2.ResetToBeginning();
		ChildAlpha2.Play();
	}

	public void DestroyThis() {
		Destroy(gameObject);
	}
}
