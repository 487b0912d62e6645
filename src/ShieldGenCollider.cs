/*
 * Caches its ParticleSystem and an empty collision-event list at Start, and logs each collider
 * entering it; OnTriggerEnter is Unity's 3D trigger callback, so 2D colliders never reach it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShieldGenCollider : MonoBehaviour
{

    public ParticleSystem part;
    public List<ParticleCollisionEvent> collisionEvents;

    // Use this for initialization
    void Start()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("I hit something: " + other.gameObject);
    }
}
