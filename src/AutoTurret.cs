using UnityEngine;

/// <summary>
/// Turret that tracks planes and fires a three-bullet spread every 0.7 seconds.
/// </summary>
public class AutoTurret : MonoBehaviour {

	public GameObject CannonBarrel;
	public GameObject RotatePoint;
	public float BarrelAngle;
	
	public bool IsMovingLeft;
	public bool IsMovingRight;
	
	public GameObject Bullet;

	public bool CanShoot = false;
	float period;
	
	float thisrotang;
	float subrot;
	Collider thishit;
	float initializationTime;

	public AudioClip ShootSound;

	
	void Start () {
		initializationTime = Time.timeSinceLevelLoad; //get current time
		period = Time.time;
		InvokeRepeating("FindObjectsNearby",0,0.3f);


	}
	
	void FindObjectsNearby() {
		// Uses the same layer mask as the flak gun, so layers 0 and 2.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,120,5);
		// A plane found on the last search but gone now is no longer a target.
		thishit = null;
		foreach (Collider hit in hitColliders) {
			
			
			
			// Unlike the flak gun it also matches a plane placed in the scene, "AirPlane", but not
			// jets.
			if (hit.name == "AirPlane" || hit.name == "AirPlane(Clone)") {
				
				Vector3 rotDelta = hit.transform.position - CannonBarrel.transform.position;
				float zRot = Mathf.Atan2 (rotDelta.y, rotDelta.x) * Mathf.Rad2Deg; //convert angle to degrees
				subrot = zRot-90f + Random.Range(-2f,2f);
				
				
				thisrotang = Mathf.Clamp (subrot,-69f,89f);
				
				thishit = hit;
				
			} else {
				
			}
		}
	}
	
	void Update () {
		Debug.Log ("Angle: " + thisrotang);
		// The turret fires only while a plane is in range, and stops once it is gone.
		if (thishit != null && thisrotang < 85f && thisrotang > -85) {

			// The barrel turns about the pivot toward the target angle, easing in as it closes.
			CannonBarrel.transform.RotateAround(RotatePoint.transform.position,Vector3.forward, Mathf.DeltaAngle(CannonBarrel.transform.eulerAngles.z, thisrotang) * 5 * Time.deltaTime);

			
			CanShoot = true;
		} else {
			CanShoot = false;
		}
		
		if (CanShoot) {
			// period holds the next allowed shot time, capping fire at one volley every 0.7 s.
			if(Time.time > period) {
				period = Time.time+0.7f;
				Shoot ();
			}
		}
		
		BarrelAngle = CannonBarrel.transform.rotation.eulerAngles.z;
	}
	
	
	public void RotateOnAngle(float amount) {
		CannonBarrel.transform.eulerAngles = new Vector3(0,0,amount);
	}
	
	public void StopAllRotate() {
		IsMovingLeft = false;
		IsMovingRight = false;
	}
	
	public void RotateLeft() {
		IsMovingLeft = true;
	}
	
	public void RotateRight() {
		IsMovingRight = true;
	}
	
	
	
	/// <summary>
	/// Three bullets side by side, 2 units apart on x, with one sound for the volley.
	/// </summary>
	public void Shoot() {
		//clone bullet
		ShootBarrel (2.0f);
		ShootBarrel (0f);
		ShootBarrel (-2.0f);

		AudioSource.PlayClipAtPoint(ShootSound,CannonBarrel.transform.position);

	}

	void ShootBarrel(float xOffset) {
		GameObject newobj;
		if (PlayerPrefs.GetInt ("Multiplayer") == 1) {
			
			newobj = PhotonNetwork.Instantiate ("FlakBullet", Vector3.zero, Quaternion.identity, 0);
			
		} else {
			newobj = Instantiate(Resources.Load("FlakBullet")) as GameObject;
		}
		
		newobj.GetComponent<FlakBullet>().HittingObject = thishit != null ? thishit.gameObject : null;
		
		//clone shoot
		
		newobj.transform.rotation = CannonBarrel.transform.rotation;
		newobj.transform.position = new Vector3(CannonBarrel.transform.position.x + xOffset,CannonBarrel.transform.position.y,CannonBarrel.transform.position.z); 
		
		
		//bullet rigid
		newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0,35,0));
	}
	
}
