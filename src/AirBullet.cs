using UnityEngine;

public class AirBullet : MonoBehaviour {

	// Used for tracking whether the missile should explode or not.
	public bool HasExploded;
	// Used for determing whether to alert the air shield.
	public float Altitude;

	// Use this for initialization
	void Start () {
	
	}

	public void ExplodeBullet() {
		gameObject.GetComponent<Rigidbody>().AddExplosionForce(1000f, transform.position, 30f, 9f);
		HasExploded = true;
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		if(HasExploded == false) {
			// Altitude is truncated to whole units, so a height of 44.9 reads as 44 and does not
			// trigger the burst.
			Altitude = (int)transform.position.y;
			// HasExploded keeps the burst to one call even if Update runs again before the object
			// is removed.
			if(Altitude >= 45f) {
				ExplodeBullet ();
			}
		}
	}
}
