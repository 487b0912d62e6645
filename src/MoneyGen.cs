using UnityEngine;

//Attached to: money generators

//An owned generator adds money on a timer and pops the amount; research raises it in a player battle, as PowerGen does for power
public class MoneyGen : MonoBehaviour {

	public int MoneyCreated = 5;
	public float Every = 5f;

	void Start () {
		if( PlayerPrefs.GetInt("PlayerBattle") != 0 ){
			MoneyCreated = MoneyCreated + 5 * Mathf.Clamp(PlayerPrefs.GetInt("research_money"), 0, 5);
		}
		if (gameObject.GetComponent<Health>().IsOwner) {
			InvokeRepeating("MakeMoney", Every, Every);
		}
	}

	void MakeMoney() {
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + MoneyCreated);
		if( gameObject.GetComponent<HudTextRender>() != null ){
			gameObject.GetComponent<HudTextRender>().Text("+"+MoneyCreated,Color.green,2.0f);
		}
	}
}
