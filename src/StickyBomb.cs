/*
 * Turns a Bullet into a sticky charge: on first contact it removes its own body and colliders,
 * moves to the contact point and parents itself to what it hit. If that object has Health, it
 * spawns an explosion, deals the bullet's damage five times, then destroys itself on the next
 * Update.
 */
using UnityEngine;
using System.Collections;

public class StickyBomb : MonoBehaviour
{

    public Bullet thisBullet;

    public bool HasFinished;

    public bool Hit;

    public GameObject StickyExplosion;

    // Use this for initialization
    void Awake ()
    {
		thisBullet = GetComponent<Bullet> ();
		// Cleared in Awake so the flag is already off before any collision can happen.
		thisBullet.ExplodeOnHit = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (HasFinished)
        {
            Destroy(gameObject);
        }
	}

    IEnumerator DoDamageLoop(GameObject collisionObj)
    {
        MakeExplosion();
        collisionObj.GetComponent<Health>().DoDamage(thisBullet.DoAbleDamage);
        // Waits of 3, 3, 2 and 1 seconds put the five hits at 0, 3, 6, 8 and 9 seconds.
        yield return new WaitForSeconds(3);
        collisionObj.GetComponent<Health>().DoDamage(thisBullet.DoAbleDamage);
        yield return new WaitForSeconds(3);
        collisionObj.GetComponent<Health>().DoDamage(thisBullet.DoAbleDamage);
        yield return new WaitForSeconds(2);
        collisionObj.GetComponent<Health>().DoDamage(thisBullet.DoAbleDamage);
        yield return new WaitForSeconds(1);
        collisionObj.GetComponent<Health>().DoDamage(thisBullet.DoAbleDamage);

        HasFinished = true;
    }
    public void MakeExplosion()
    {
        // The field ends up holding the spawned instance, placed at the bomb's position.
        StickyExplosion = (GameObject)Instantiate(StickyExplosion);
        StickyExplosion.transform.position = transform.position;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!Hit)
        {
            ContactPoint2D contact = collision.contacts[0];
            Vector2 contactPos = contact.point;
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<PolygonCollider2D>());
            Destroy(GetComponent<CircleCollider2D>());
            transform.position = contactPos;
            // Parenting keeps the bomb on the target as it moves; without Health it stays attached
            // but never deals damage or removes itself.
            transform.parent = collision.transform;
            if (collision.gameObject.GetComponent<Health>() != null)
            {
                Hit = true;
                StartCoroutine(DoDamageLoop(collision.gameObject));
            }
        }
    }

}
