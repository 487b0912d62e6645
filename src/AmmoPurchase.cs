/*
 * Shows how much of one ammo type the player owns, and buys one unit when clicked if the ammo is
 * unlocked and affordable.
 */
using UnityEngine;

public class AmmoPurchase : MonoBehaviour {

	public UILabel AmountLabel;
	public string AmmoName;
	public int MoneyCost;
	public bool IsLocked;
	public bool NotEnough;
	GameObject MainUI;
	
	// Use this for initialization
	void Start () {
		MainUI = GameObject.Find ("UI Root");
		AmountLabel.text = "0";
	}
	
	
	void Update () {
		AmountLabel.text = "" + MainUI.GetComponent<MyAmmo> ().CheckAmmount (AmmoName);

		
		// Only a child named LOCK is toggled, and it is shown while IsLocked is set.
		foreach (Transform child in transform) { //change lock texture if locked/unlocked
			if (child.name == "LOCK") {
				if (IsLocked) {
					child.gameObject.SetActive(true);
				} else {
					child.gameObject.SetActive (false);

				}
			}
		}
	}
	
	public void BuyAmmo() {
		// The cost label turns red or black before the lock check, so it updates even for locked
		// ammo.
		if (MoneyCost > MainUI.GetComponent<PowerBars> ().MyMoney) {
			MainUI.GetComponent<MasterGUI>().CostMoneyLabel.color = Color.red;
		} else {
			MainUI.GetComponent<MasterGUI>().CostMoneyLabel.color = Color.black;
		}
		if (!IsLocked) {
			
			MainUI.GetComponent<MasterGUI> ().CostUserObject = MoneyCost;
			
			
			MainUI.GetComponent<MasterGUI> ().PlaceableObject = AmmoName;
			Debug.Log ("clicked ammo object");
			
			if (MoneyCost <= MainUI.GetComponent<PowerBars> ().MyMoney) {
				MainUI.GetComponent<MyAmmo> ().AddAmmo (AmmoName);
				AmountLabel.text = "" + MainUI.GetComponent<MyAmmo> ().CheckAmmount (AmmoName);
				
				// Affordability is checked against PowerBars.MyMoney, but the cost is taken from
				// the saved "Money" value; for example, 100 with a cost of 30 leaves 70.
				int tmpget = PlayerPrefs.GetInt ("Money");
				tmpget -= MoneyCost;
				PlayerPrefs.SetInt ("Money", tmpget);
			} else {
				
			}
			
		} else {
			Debug.Log ("Object Locked");
		}
		
	}
}
