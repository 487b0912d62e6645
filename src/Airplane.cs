/*
 * Drives a player aircraft: it matches its sprite and bomb drop point to its roll, enables the
 * land button by distance from where it spawned, drops the selected ammo, and crashes on contact.
 * Clicking it opens the flight menu through MasterGUI on "UI Root" and looks up the menu buttons
 * by name. The Flight component holds the flying state that FixedUpdate reads and that
 * RelockAircraft and OnDestroy reset.
 */
using UnityEngine;

public class Airplane : MonoBehaviour {

	public int Damage;
	public AudioClip ExplosionSound;

	public GameObject UIRoot;
	float MyAngle;
	public Transform DropLocation;

	public GameObject AirFireButton;
	public GameObject AirRotRight;
	public GameObject AirRotLeft;
	public GameObject AirLiftUp;
	public GameObject AirLiftDown;

	public Vector3 LandingPad;
	public float MaxLandingDistance;

	void Start () {
		UIRoot = GameObject.Find ("UI Root");
		// The spawn position becomes the landing pad that FixedUpdate measures against and that
		// RelockAircraft returns the plane above.
		LandingPad = transform.position;
	}

	
	/// <summary>
	/// Turning off the BoxCollider stops the button taking clicks, and the red tint shows this; the
	/// null check covers buttons not yet looked up by OnMouseDown, which FixedUpdate otherwise
	/// reaches every step.
	/// </summary>
	public void DisableButton(GameObject button) {
		if (button != null) {
			button.GetComponent<BoxCollider> ().enabled = false;
			button.GetComponent<UI2DSprite> ().color = Color.red;
		}
	}

	public void EnableButton(GameObject button) {
		if (button != null) {
			button.GetComponent<BoxCollider> ().enabled = true;
			button.GetComponent<UI2DSprite> ().color = Color.white;
		}
	}

	void ResetMenu() {
		DisableButton (AirRotRight);
		DisableButton (AirRotLeft);
		DisableButton (AirFireButton);
		DisableButton (AirLiftDown);
	}

	public void EnableMenu() {
		EnableButton (AirRotRight);
		EnableButton (AirRotLeft);
		EnableButton (AirFireButton);
		// The land button is left to FixedUpdate, which enables it only near the pad.
		DisableButton (AirLiftDown);
	}


	void FixedUpdate () {

		// This reads the z component of the rotation quaternion, not an angle; for a rotation only
		// about z it equals sin(angle/2), so ±0.71 is about ±90 degrees.
		MyAngle = gameObject.transform.rotation.z;
		if ((MyAngle < 0.71f) && (MyAngle > -0.71f)) {
			//rightside up
			gameObject.GetComponent<SpriteRenderer> ().flipY = false;
			DropLocation.transform.position = gameObject.transform.position + new Vector3(0,-2,0);
		} else {
			gameObject.GetComponent<SpriteRenderer> ().flipY = true;
			DropLocation.transform.position = gameObject.transform.position + new Vector3(0,-3,0);
		}


		float leftDist = Vector3.Distance (transform.position, LandingPad);
		bool hasFlewAlready = gameObject.GetComponent<Flight> ().AlreadyFlying;
		// Example: with MaxLandingDistance 10, a plane that has already flown and is 8 units from
		// the pad gets the land button; at 12 units, or before its first flight, the button is
		// disabled.
		if ((leftDist <= MaxLandingDistance) && hasFlewAlready) {
			EnableButton(AirLiftDown);
		} else {
			DisableButton(AirLiftDown);
		}


		//destroy if fall off map
		if (gameObject.transform.position.y < 0) {
			Destroy (gameObject);
		}

		//destroy if 0 health left
		if (GetComponent<Health> ().TotalHealth <= 0) {
			Destroy(gameObject);
		}
	}

	public void RelockAircraft() {
		gameObject.GetComponent<Flight> ().LockAircraft ();
		transform.position = LandingPad + new Vector3(0, 5,0);
		transform.localRotation = Quaternion.identity;
		UIRoot.GetComponent<MasterGUI>().CloseAircraftFlightMenu();

		UIRoot.GetComponent<MasterGUI> ().ZoomAmount = 6;
		UIRoot.GetComponent<MasterGUI> ().ZoomFunction ();
	}

	public void DropBomb() {
		GameObject newobj;
		int getCurrentBulletAmount = GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo>().CurrentAmountOfThisBullet;
		string getBulletName = GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo>().BulletName;

		if (getCurrentBulletAmount > 0) { //check if we have any of these bullets left
			if (PlayerPrefs.GetInt ("Multiplayer") == 1) {
				
				// Networked copies spawn at the origin and are then moved to the drop point, and
				// the ammo name is also the prefab or resource name.
				newobj = PhotonNetwork.Instantiate (getBulletName, Vector3.zero, Quaternion.identity, 0);
				newobj.AddComponent<PhotonView>();
				newobj.AddComponent<SmoothSyncMovement>(); //needed for networking
				
			} else {
				newobj = Instantiate (Resources.Load (getBulletName)) as GameObject;
			}
			
			//clone bullet
			newobj.transform.position = DropLocation.position;
			
			
			// The bomb starts with the plane's velocity; a jet clone throws it along the drop
			// point's right axis, and other planes push it down.
			newobj.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
			if (gameObject.name == "Jet(Clone)") {
				newobj.GetComponent<Rigidbody>().AddForce(DropLocation.transform.right * 2000);

			} else {
				newobj.GetComponent<Rigidbody>().AddForce(0, -150, 0);
			}
			GameObject.Find ("UI Root").GetComponent<MyAmmo> ().RemoveAmmo (getBulletName);
			GameObject.Find ("SelectedAmmo").GetComponent<ChangeAmmo> ().UpdateAmmoAmount (getBulletName);
		}
		
	}

	//show flight controls when clicking on the aircraft in scene
	public void OnMouseDown() {
		UIRoot.GetComponent<MasterGUI> ().HideAllMenus ();
		UIRoot.GetComponent<MasterGUI> ().SelectedGameObject = this.gameObject;
		UIRoot.GetComponent<MasterGUI> ().OpenAircraftFlightMenu ();

		// The buttons are looked up after the menu opens because GameObject.Find returns only
		// active objects.
		AirFireButton = GameObject.Find ("AirplaneFireButton");
		AirRotRight = GameObject.Find ("AirRotRight");
		AirRotLeft = GameObject.Find ("AirRotLeft");
		AirLiftUp = GameObject.Find ("AirLiftUp");
		AirLiftDown = GameObject.Find ("AirLiftDown");

		ResetMenu (); //reset buttons to nothing and disabled
		gameObject.GetComponent<Flight> ().UpdateFuel (); //update fuel sprites
	}



	void OnCollisionEnter( Collision collision ) { //when collide with another object
		ContactPoint contact = collision.contacts [0];
		
		//make sure not hitting the launch pad and not hitting flak bullets
		if (collision.gameObject.name != "LaunchPad(Clone)" && collision.gameObject.name != "FlakBullet(Clone)") {
			GameObject explosion = Instantiate (Resources.Load ("MediumExplosion")) as GameObject;
			explosion.transform.position = contact.point; //spawn explosions
			AudioSource.PlayClipAtPoint (ExplosionSound, explosion.transform.position);
			
			
			if (collision.gameObject.GetComponent<Health> () != null) { //only do damage to ones with health
				collision.gameObject.GetComponent<Health> ().DoDamage (Damage); 
			}
			Destroy (gameObject); //airplane destroy self
		} else {

		}
	}

	void OnDestroy() {
		// The UI Root and MasterGUI checks avoid touching the UI while the scene is unloading.
		if (UIRoot != null && UIRoot.GetComponent<MasterGUI> () != null) {
			GetComponent<Flight>().IsFlying = false;
			GetComponent<Flight>().IsLiftUp = false;
			GetComponent<Flight>().TrackCamera = false;
			UIRoot.GetComponent<MasterGUI> ().CloseAircraftFlightMenu ();
		}
	}
}
