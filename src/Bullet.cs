using UnityEngine;
using System.Collections;

/// <summary>
/// Projectile that points along its flight (AutoRotate), explodes on contact (ExplodeOnHit), and
/// removes itself after 20 s.
/// </summary>
public class Bullet : MonoBehaviour {

	public int DoAbleDamage;

	public AudioClip ExplosionSound;
	public GameObject postSmoke;

	public bool IsMine = false;
	public bool IsAI = false; //if AI bullet, for singleplayer mode

	public bool StillActive = true;

	public bool AutoRotate = true;
	public bool ExplodeOnHit = true;

	void Start()
	{
		Destroy(this.gameObject,SelbeNixConstants.BULLET_AUTO_DESTROY); //timeout 20 seconds and destroy self, stop infinite bullets
	}

	void Update(){
		// Aligns the sprite's up with the velocity so the shell points the way it travels.
		if (AutoRotate)
			transform.up = GetComponent<Rigidbody>().velocity;
	}

	public void BlowUp()
	{
		StartCoroutine (StartBlowUp ());
	}

	/// <summary>
	/// BlowUp waits 0.7 s before the explosion, and StillActive stays true until then.
	/// </summary>
	IEnumerator StartBlowUp() {
		yield return new WaitForSeconds(SelbeNixConstants.BULLET_EXPLODE_TIME);

		StillActive = false;
		GameObject explosion = Instantiate(Resources.Load("BasicExplosion")) as GameObject;

		explosion.transform.position = gameObject.transform.position;		
		
		AudioSource.PlayClipAtPoint(ExplosionSound,explosion.transform.position);

		explosion.isStatic = true;

		Destroy (gameObject); 




	}


	void OnCollisionEnter( Collision collision ) { //when collide with another object
		if (!ExplodeOnHit)
			return;
		ContactPoint contact = collision.contacts [0];
		GameObject explosion = Instantiate(Resources.Load("BasicExplosion")) as GameObject;
		explosion.transform.position = contact.point;
		explosion.isStatic = true;

		AudioSource.PlayClipAtPoint(ExplosionSound,explosion.transform.position);



		// Damage applies only to objects with Health; anything else just gets the explosion and
		// smoke.
		if (collision.gameObject.GetComponent<Health> () != null) { //only do damage to ones with health
			collision.gameObject.GetComponent<Health>().DoDamage(DoAbleDamage); 
		}

		// An EMP bomb pauses the power generator it hits.
		if (gameObject.name == "EMPBomb(Clone)" && collision.gameObject.GetComponent<PowerGen>() != null) {
			collision.gameObject.GetComponent<PowerGen>().HitByEMP();
		}

		GameObject smoke = (GameObject) Instantiate (postSmoke);
		smoke.transform.position = contact.point;
		smoke.isStatic = true;
		Destroy (gameObject);
	}



}
