/*
 * Sets the light's intensity each frame from two summed sine waves, keeping it between 1.5 and
 * 1.85.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {
	
	// Update is called once per frame
	void Update () 
	{
		float noise = Mathf.Sin(transform.position.x + 15.58213f * Time.time) + Mathf.Sin(transform.position.y + 6.4624f * Time.time);
		noise *= 0.25f;
		noise += 0.5f;
		GetComponent<Light>().intensity = 1.5f + 0.35f*noise;
	}
}
