using UnityEngine;

//Added by: the AI scripts and StrongBuilder to the enemy's cannons

//Turns the cannon's barrel toward the player's side, steep enough that its shells come down on the player's capital; the AI
//scripts fire it
public class AiCannon : MonoBehaviour {

	GameObject target;
	Cannon cannon;

	void Start () {
		cannon = GetComponent<Cannon>();
		target = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
	}

	void Update () {
		float dist = Mathf.Abs(transform.position.x - target.transform.position.x);
		float speed = cannon.ShootVelocityBullet;

		// the low arc's angle above the ground, used as the tilt from upright: the shell takes the high arc
		float reach = Mathf.Clamp(-Physics.gravity.y * dist / (speed * speed), 0f, 1f);
		float tilt = 0.5f * Mathf.Asin(reach) * Mathf.Rad2Deg;
		if (target.transform.position.x > transform.position.x) {
			tilt = -tilt;
		}
		cannon.RotateOnAngle(tilt);
	}
}
