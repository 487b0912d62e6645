using UnityEngine;

public class DestroyRotate : MonoBehaviour {

	public float MaxAngle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// localRotation.z is the quaternion component, not degrees. Leaving (-MaxAngle, MaxAngle)
		// zeroes health.
		float RotZ = gameObject.transform.localRotation.z; 
		float assistingVAr = MaxAngle * -1;
		if(RotZ < MaxAngle && RotZ > assistingVAr)
		{

		}
		else
		{
			GetComponent<Health>().TotalHealth = 0;
		}
	}
}
