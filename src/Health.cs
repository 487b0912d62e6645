using UnityEngine;

//Attached to: every building, tower and aircraft that can be hit

//Keeps the health of an object. The player's capital keeps the health bar in step; any other object that reaches 0 explodes,
//except the main towers, whose 0 is read by PowerBars and the AI scripts to end the battle
public class Health : MonoBehaviour {

	public int TotalHealth = 100;
	public bool IsOwner;
	MasterGUI master;

	void Start () {
		GameObject uiRoot = GameObject.Find("UI Root");
		if(uiRoot != null) master = uiRoot.GetComponent<MasterGUI>();
	}

	public void DoDamage(int amount) {
		TotalHealth -= amount;
	}

	void Update () {
		if(master != null && master.MyCapitalTower == gameObject)
		{
			master.GetComponent<PowerBars>().CurrentHealth = TotalHealth;
		}
		else if(TotalHealth <= 0 && gameObject.name.Replace("(Clone)", "") != "maintower")
		{
			GameObject explosion = Instantiate(Resources.Load("MediumExplosion")) as GameObject;
			explosion.transform.position = transform.position;
			Destroy(gameObject);
		}
	}
}
