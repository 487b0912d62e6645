using UnityEngine;

//Attached to: Missile and Missile2 prefabs

//An owned missile launches when tapped and can be steered from the flight menu; once launched it explodes on contact and
//damages what it hits
public class Missile : MonoBehaviour {

	public bool isAI;
	public int Damage = 40;
	public bool HasLaunched;
	public AudioClip ExplosionSound;

	void Update () {
		if (GetComponent<Flight>().IsLaunched) {
			HasLaunched = true;
		}
	}

	void OnMouseDown () {
		if (GetComponent<Health>().IsOwner && !HasLaunched) {
			MasterGUI master = GameObject.Find("UI Root").GetComponent<MasterGUI>();
			master.HideAllMenus();
			master.SelectedGameObject = gameObject;
			master.MissilesShot++;
			GetComponent<Flight>().LaunchMissile();
		}
	}

	void OnCollisionEnter (Collision collision) {
		if (!HasLaunched && !GetComponent<Flight>().IsLaunched) return;

		GameObject explosion = Instantiate(Resources.Load("MediumExplosion")) as GameObject;
		explosion.transform.position = collision.contacts[0].point;
		AudioSource.PlayClipAtPoint(ExplosionSound, explosion.transform.position);

		if (collision.gameObject.GetComponent<Health>() != null) {
			collision.gameObject.GetComponent<Health>().DoDamage(Damage);
		}
		GetComponent<Flight>().TrackCamera = false;
		Destroy(gameObject);
	}
}
