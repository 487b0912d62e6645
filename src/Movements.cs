using UnityEngine;

//Attached to: Main Camera of the battle scene

//A one-finger drag pans the camera along the battlefield while CanMove is set
public class Movements : MonoBehaviour {

	public bool CanMove = true;
	public float Speed = 0.1f;

	void Update () {
		if (CanMove && Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved) {
				transform.position -= new Vector3(touch.deltaPosition.x * Speed, 0f, 0f);
			}
		}
	}
}
