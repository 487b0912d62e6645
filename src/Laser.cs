using UnityEngine;

//Attached to: Laser prefab

//Fires on the nearest object of the other side in range and damages it: a player's laser at the enemy, an AI laser at the player
public class Laser : MonoBehaviour {

	public bool IsAI;
	public float Range = 80f;
	public int Damage = 5;
	public float Every = 2f;
	public GameObject Target;

	void Start () {
		InvokeRepeating("Fire", Every, Every);
	}

	void Fire() {
		Health me = GetComponent<Health>();
		// a laser fires for its owner, or for the AI that it was given to
		if (me == null || (!IsAI && !me.IsOwner)) return;

		Target = null;
		float nearest = Range;
		foreach (Collider hit in Physics.OverlapSphere(transform.position, Range))
		{
			Health h = hit.GetComponent<Health>();
			float dist = Vector3.Distance(transform.position, hit.transform.position);
			if (h != null && h.IsOwner == IsAI && dist <= nearest)
			{
				nearest = dist;
				Target = hit.gameObject;
			}
		}

		if (Target != null) {
			Target.GetComponent<Health>().DoDamage(Damage);
		}
	}
}
