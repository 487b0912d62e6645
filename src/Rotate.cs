using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 axis;
	public float rate;
	// Update is called once per frame
	void Update () 
	{
		// Degrees per second along axis. Axis (0,0,1) with rate 90 gives a quarter turn each
		// second.
		transform.Rotate(axis * Time.deltaTime * rate);
	}
}
