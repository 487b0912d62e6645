using UnityEngine;
using System.Collections;

/// <summary>
/// Player- or AI-aimed cannon that fires the selected ammo or, in demo mode, bursts of a given
/// type.
/// </summary>
public class Cannon : MonoBehaviour {

	public GameObject CannonBarrel;
	public GameObject RotatePoint;
	public float BarrelAngle;

	public bool IsMovingLeft;
	public bool IsMovingRight;

	public GameObject Bullet;

	public bool IsOpen;

	public bool AiCannon;

	public bool splashDemoMode;

	public float ShootVelocityBullet;
	public float ShootVelocityLongRange;

	public AudioClip ShootSound;

	public string LastBulletName;




	// Update is called once per frame
	void Update () {

		if (CannonBarrel != null) {
			BarrelAngle = CannonBarrel.transform.rotation.eulerAngles.z;
		}
		
		if (IsMovingLeft)
		{
			IsMovingRight = false;
			// Turns at 40° per second about the pivot, not around the barrel's own centre.
			CannonBarrel.transform.RotateAround (RotatePoint.transform.position,Vector3.forward, SelbeNixConstants.CANNON_ROTATE_SPEED * Time.deltaTime);
		}
		if (IsMovingRight)
		{
			IsMovingLeft = false;
			CannonBarrel.transform.RotateAround (RotatePoint.transform.position,Vector3.back, SelbeNixConstants.CANNON_ROTATE_SPEED * Time.deltaTime);
		}





		// Shifts the angle by 180 and wraps to 0–360 so the allowed arc is one range with no jump
		// through 0.
		BarrelAngle -= 180;
		if (BarrelAngle < 0)
			BarrelAngle += 360;
			
		// Clamp value between 100 and 250 so it doesn't hit health bar
		BarrelAngle = Mathf.Clamp(BarrelAngle,100,250);

		// The exact equality only holds when the clamp actually limited the value, so reaching
		// either end stops rotation. The barrel itself is not moved back.
		if (BarrelAngle == 100) {
			//flipping over, stop from spinning over it self turning the barrel
			IsMovingRight = false;
			IsMovingLeft = false;
		} else if (BarrelAngle == 250) {
			IsMovingRight = false;
			IsMovingLeft = false;
		}
	}


	public void RotateOnAngle(float amount) {
		CannonBarrel.transform.eulerAngles = new Vector3(0,0,amount);
	}
	

	void OnMouseDown () { //when user clicked on this cannon, make it the selected cannon and show the menu
		// Only the owner can open the shoot menu, which keeps other players from firing this
		// cannon.
		if (gameObject.GetComponent<Health> ().IsOwner) {
			GameObject.Find ("UI Root").GetComponent<MasterGUI> ().OpenCannonShootMenu ();
			SetSelectedObject ();
			IsOpen = true;
		}
	}


	public void StopAllRotate() {
		IsMovingLeft = false;
		IsMovingRight = false;
	}


	//when click on cannon, set the selected object, bound to event on click
	public void SetSelectedObject() {
		GameObject.Find ("UI Root").GetComponent<MasterGUI> ().SelectedGameObject = gameObject;
	}



	//bound to event triggers for controllers
	public void RotateLeft() {
		IsMovingLeft = true;
	}
	
	public void RotateRight() {
		IsMovingRight = true;
	}




	public void Shoot() { //grabs data from SelectedAmmo, and gets what bullet and how many are left. Also destroys the bullet
		GameObject newobj;
		int getCurrentBulletAmount = GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo>().CurrentAmountOfThisBullet;
		string getBulletName = GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo>().BulletName;

		// Nothing is spawned or charged when the selected ammo has run out.
		if (getCurrentBulletAmount > 0) { //check if we have any of these bullets left

			if (PlayerPrefs.GetInt ("Multiplayer") == 1) {

				newobj = PhotonNetwork.Instantiate (getBulletName, Vector3.zero, Quaternion.identity, 0);
				
				
			} else {
				newobj = Instantiate (Resources.Load (getBulletName)) as GameObject;
			}
			
			//clone bullet
			if (GetComponent<Health> ().IsOwner) {
				if (newobj.GetComponent<Bullet> () != null) { //LongRangeBullet is not bullet so needs check
					newobj.GetComponent<Bullet> ().IsMine = true;
				}
			}

			// An AI cannon overrides the ownership flag; this assumes the prefab has a Bullet
			// component.
			if (AiCannon) {


				newobj.GetComponent<Bullet> ().IsMine = false;
				newobj.GetComponent<Bullet> ().IsAI = true;
			}
		


			//update cooresponding amounts of bullets
			GameObject.Find ("UI Root").GetComponent<MyAmmo> ().RemoveAmmo (getBulletName);
			GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo> ().UpdateAmmoAmount (getBulletName);
			
			//clone bullet
			newobj.transform.rotation = CannonBarrel.transform.rotation;
			newobj.transform.position = new Vector3(CannonBarrel.transform.position.x,CannonBarrel.transform.position.y,CannonBarrel.transform.position.z);
			
			// Kept so the name of the last bullet fired can be read later.
			LastBulletName = getBulletName;


			// Long-range shells use their own launch speed; every other kind uses
			// ShootVelocityBullet.
			if (getBulletName == "LongRangeBullet") {
				//is long range, give diff velocity
				newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0, ShootVelocityLongRange, 0));
			} else {
				//normal bullet
				
				newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0, ShootVelocityBullet, 0));
			}
			//bullet rigid
			

			
			AudioSource.PlayClipAtPoint(ShootSound,newobj.transform.position); //play shot sound at cannon location
		} else {
			//not enough left
		}
	}


	//shoot bullets over and over SplASH single player demo mode
	public void ShootMultiple(string name, int count) {
		
		
		// The count argument is not used; the coroutine always fires four shots.
		StartCoroutine (RunShootMultiple (name));
	}
	
	/// <summary>
	/// Four shots 0.3 s apart, so the burst takes about 0.9 s.
	/// </summary>
	IEnumerator RunShootMultiple(string name) {
		//instantiate and shoot 4 times
		
		ShootBulletType (name);
		
		yield return new WaitForSeconds(0.3f);
		ShootBulletType (name);
		yield return new WaitForSeconds(0.3f);
		ShootBulletType (name);
		yield return new WaitForSeconds(0.3f);
		ShootBulletType (name);
		
	}

	/// <summary>
	/// Fires a named bullet without checking or using up ammo stock.
	/// </summary>
	public void ShootBulletType(string name) {
		GameObject newobj;
		if (PlayerPrefs.GetInt ("Multiplayer") == 1) {
			
			newobj = PhotonNetwork.Instantiate (name, Vector3.zero, Quaternion.identity, 0);
			

			newobj.AddComponent<PhotonView>();
			// Like DropBomb, this networked path adds a PhotonView and SmoothSyncMovement after
			// creation; Shoot does not.
			newobj.AddComponent<SmoothSyncMovement>(); //needed for networking
			
			
		} else {
			newobj = Instantiate (Resources.Load (name)) as GameObject;
		}

		if (splashDemoMode) {
			newobj.GetComponent<Bullet> ().IsMine = true;
		}
		
		if (AiCannon) {
			
			
			newobj.GetComponent<Bullet> ().IsMine = false;
			newobj.GetComponent<Bullet> ().IsAI = true;
		}
			

		
		//clone bullet
		newobj.transform.rotation = CannonBarrel.transform.rotation;
		newobj.transform.position = new Vector3(CannonBarrel.transform.position.x,CannonBarrel.transform.position.y,CannonBarrel.transform.position.z);
		
		LastBulletName = name;

		//bullet rigid
		if (name == "LongRangeBullet") {
			//is long range, give diff velocity
			newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0, ShootVelocityLongRange, 0));
		} else {
			//normal bullet
			
			newobj.GetComponent<Rigidbody>().velocity = CannonBarrel.transform.TransformDirection(new Vector3(0, ShootVelocityBullet, 0));
		}
		
		
		AudioSource.PlayClipAtPoint(ShootSound,newobj.transform.position); //play shot sound at cannon location

	}


	
}
