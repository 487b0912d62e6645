/*
 * Aims a flak cannon at nearby aircraft and fires on a timer. A search every 0.25 s picks a target
 * and an aim angle, Update eases the pivot toward that angle, and Shoot runs every 0.5 s but fires
 * only while the search left CanShoot set. The target, the angle and CanShoot are fields shared by
 * these three calls.
 */
using UnityEngine;

public class AntiAirCannon : MonoBehaviour {
	
	public GameObject CannonBarrel;
	public GameObject RotatePoint;
	public float BarrelAngle;
	
	public bool IsMovingLeft;
	public bool IsMovingRight;

	public GameObject Bullet;

	public bool CanShoot = false;
	float period;

	public GameObject HittingObject;

	public bool isAI = false;

	public AudioClip ShootSound;

	float thisrotang;
	float subrot;
	Collider thishit;
	float initializationTime;
	
	void Start () {
		initializationTime = Time.timeSinceLevelLoad; //get current time
		period = Time.time;
		InvokeRepeating("FindObjectsNearby",0,0.25f);
		InvokeRepeating("Shoot",0,0.5f);
	}

	void FindObjectsNearby() {
		float thisdist = 0f;
		// Colliders within 120 units under layer mask 5 are searched, and only objects named
		// "Jet(Clone)" or "AirPlane(Clone)" are taken as targets.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,120,5); 
		// Cleared on each search, so the gun stops once no plane is left in range.
		CanShoot = false;
		foreach (Collider hit in hitColliders) {

			
			if (hit.name == "Jet(Clone)" || hit.name == "AirPlane(Clone)") {
				thisdist = Vector3.Distance(transform.position,hit.transform.position);
				
				
				HittingObject = hit.gameObject;
				
				Vector3 rotDelta = hit.transform.position - CannonBarrel.transform.position;
				float zRot = Mathf.Atan2 (rotDelta.y, rotDelta.x) * Mathf.Rad2Deg; //convert angle to degrees
				// The barrel's up axis points at the target when its z rotation is the atan2 angle
				// minus 90, with up to 2 degrees of jitter. A target straight above gives about 0,
				// and one directly left gives about 90.
				subrot = zRot-90f + Random.Range(-2f,2f);
				
				thisrotang = Mathf.Clamp (subrot,-69f,89f);
				
				thishit = hit;
				
				// Whichever matching collider comes last in the array becomes the target.
				if (thisdist <= 120) {
					CanShoot = true;
				} else {
					CanShoot = false;
				}
			} else {
				
			}
		}
	}
	
	void Update () {
		// Rotation is skipped once the raw angle passes ±85 degrees, so a target low to either
		// side leaves the pivot where it is.
		if (subrot < 85 && subrot > -85) {
			
			Quaternion disRot = Quaternion.Euler (new Vector3(0,0,thisrotang)); //dissire rot
			RotatePoint.transform.rotation = Quaternion.Lerp(RotatePoint.transform.rotation, disRot, 1.2f*Time.deltaTime); //smooth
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
	
	
	public void Shoot() {
		if (CanShoot) {
			GameObject newobj;
			if (PlayerPrefs.GetInt ("Multiplayer") == 1) {
				
				newobj = PhotonNetwork.Instantiate ("FlakBullet", Vector3.zero, Quaternion.identity, 0);
				
			} else {
				newobj = Instantiate (Resources.Load ("FlakBullet")) as GameObject;
			}
			// The flak bullet is handed its target, and Airplane ignores collisions with flak
			// bullets by their name.
			newobj.GetComponent<FlakBullet>().HittingObject = HittingObject;
			
			//clone shoot
			newobj.transform.rotation = CannonBarrel.transform.rotation;
			newobj.transform.position = new Vector3(CannonBarrel.transform.position.x,CannonBarrel.transform.position.y,CannonBarrel.transform.position.z);
			
			
			//bullet rigid
			newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0,20,0));
			
			AudioSource.PlayClipAtPoint(ShootSound,newobj.transform.position);
		}
	}
	
}
