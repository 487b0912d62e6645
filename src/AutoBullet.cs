using UnityEngine;
using System.Collections;

public class AutoBullet : MonoBehaviour {

	/// <summary>
	/// Steering stays off until HeadToEnemy runs, 4 seconds after Start, so the shot first flies on
	/// its own.
	/// </summary>
	public bool HasLaunched = false;

	public float Altitude;
	public GameObject HittingObject; // The destination we're moving to.

	public bool rotating;
	private float tempRot;


	private Rigidbody2D RigidObj;
	
	void Awake() {
		RigidObj = GetComponent<Rigidbody2D>();
	}
	
	// Use this for initialization
	void Start () {
		// Turns off the Bullet's own rotation so it does not fight the steering below.
		GetComponent<Bullet>().AutoRotate = false;
		StartCoroutine(StartAutoBullet());
		tempRot = transform.rotation.eulerAngles.z;
	}

	public void HeadToEnemy() {
		FindEnemy();
		HasLaunched = true;
		rotating = true;
	}
	
	public void FindEnemy() { 
		// Aims at the side that did not fire it.
		// When several enemy cannons are inside the 300 unit radius, the last one found wins; none
		// found leaves HittingObject null.
		Collider2D[] Hits = Physics2D.OverlapCircleAll(transform.position, 300f);
		foreach(Collider2D hit in Hits) {
			Health Hpp = hit.GetComponent<Health>();
			if(Hpp != null) {
				bool owner = Hpp.IsOwner;
				string objname = hit.gameObject.name;
				
				if(owner == GetComponent<Bullet>().IsAI) {
					// Matches on the instantiated prefab names, so a renamed prefab is never
					// targeted.
					if(objname == "Cannon(Clone)" || objname == "TallCannon(Clone)" || objname == "Laser(Clone)" || objname == "AntiAirCannon(Clone)") {
						HittingObject = hit.gameObject;
					}
				}
			}
		}
	}

	IEnumerator StartAutoBullet() { // Calls moveto air a little later.
		yield return new WaitForSeconds(4);
		HeadToEnemy();
	}

	// Update is called once per frame
	void Update () {
		Altitude = (int)transform.position.y;

		if(HasLaunched == true) {
			if(rotating == true && HittingObject != null) {
				// Speed is reset every frame along the current facing, so the missile follows its
				// turn at a constant 25 units per second.
				RigidObj.velocity = transform.right * 25f;

				// Set the direction to it.
				var targetDir = HittingObject.transform.position - transform.position;

				float angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;

				// Interpolate between the rotations
				Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
				// The Slerp factor of deltaTime times 2 turns gradually, giving a curved path
				// rather than an instant snap.
				transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 2f);
			}
		}
	}
}
