using UnityEngine;

//Added by: the AI scripts and StrongBuilder to the enemy's missiles

//Turns an AI missile in flight toward the player's capital
public class MissileAI : MonoBehaviour {

	public float TurnSpeed = 1.5f;
	GameObject target;

	void Start () {
		target = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
	}

	void Update () {
		if (!GetComponent<Flight>().IsLaunched) return;

		Vector3 dif = target.transform.position - transform.position;
		float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

		// Missile2 flies along its up, the others along their left (-right)
		if (gameObject.name == "Missile2(Clone)") {
			angle -= 90f;
		} else {
			angle += 180f;
		}
		Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
		transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * TurnSpeed);
	}
}
