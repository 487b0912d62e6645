using UnityEngine;

/// <summary>
/// Flak shell that steers toward HittingObject, bursts within a random distance of it, and damages
/// every Health in a 10-unit sphere. It removes itself after 5 seconds.
/// </summary>
public class FlakBullet : MonoBehaviour {
	public int DoAbleDamage;
	public AudioClip ExplosionSound;
	public GameObject HittingObject;
	public float RanRange;
	public float RanAngle;
	
	// Use this for initialization
	void Start () 
	{
		Destroy(gameObject, 5.0f);
		// Integer overloads with an exclusive maximum: RanRange is 1 to 4 (a distance below 0 is
		// never reached, so 0 would never burst) and RanAngle is -10 to 9.
		RanRange = Random.Range(1, 5);
		RanAngle = Random.Range(-10, 10);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(HittingObject != null)
		{
			Vector3 dif = HittingObject.transform.position - transform.position;
			float getDegree = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
			// Skews the heading off the direct line. With the target straight to the right (0°)
			// and RanAngle 7, the shell flies at 7°.
			getDegree = getDegree + RanAngle;
			transform.rotation = Quaternion.Euler(0.0f,0.0f,getDegree);
			GetComponent<Rigidbody>().velocity = transform.right * 25;
			float bulletDist = Vector3.Distance(transform.position, HittingObject.transform.position);
			if(bulletDist < RanRange)
			Explode();
		}
	}

	
	void Explode()
	{
		GameObject explosion1= (GameObject)Instantiate(Resources.Load("FlakExplosion")); 
		explosion1.transform.position = transform.position;
		explosion1.isStatic = true;
		AudioSource.PlayClipAtPoint(ExplosionSound, explosion1.transform.position);
		AreaDamageEnemies(10f);
		Destroy(gameObject);
	}

	void AreaDamageEnemies(float radius)
	{
		// Each collider in range applies damage separately, whatever the owner, so an object with
		// two colliders inside is hit twice.
		Collider[] objectsInRange = Physics.OverlapSphere(transform.position, radius);
		foreach (Collider col in objectsInRange)
		{ 
			Health h = col.GetComponent<Health>(); 
			if (h != null)
			{
				h.DoDamage(DoAbleDamage);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{

		Destroy(gameObject);

	}
}
