/*
 * Drives one build-menu button. At start it lowers its money cost by a research discount, and it
 * keeps a lock overlay in step with IsLocked. While it is the selected button, it compares its
 * power and money cost against the PowerBars totals on the UI root, tints the MasterGUI cost
 * labels and shows or hides the confirm button. ChooseObjects makes it the only button being
 * checked and spawns a stripped preview copy of the building from Resources. It then hands that
 * preview, with width, height offset and cost, to the PointerPlace on the camera's PlacementExact
 * child and to MasterGUI.
 */
using UnityEngine;

public class ObjectPurchases : MonoBehaviour
{
	public GameObject PowerPlant, PlacementArea;
	public float objwidth;
	public string ObjectName;
	public GameObject MainUI;
	/// <summary>
	/// Kept as text and parsed with int.Parse in CheckUpdate, so it must hold a whole number; its
	/// sign is ignored there.
	/// </summary>
	public string PowerUsed;
	public int MoneyCost;
	
	public bool IsLocked;
	public bool NotEnoughMoney, NotEnoughPower;
	public float IncreaseYAmount;
	public string ResourceName;
	public bool isChecking;
	public GameObject AllButtons;
	// Use this for initialization
	void Start () 
	{
		NGUITools.SetActive(PlacementArea, false);
		MainUI = GameObject.Find ("UI Root");
		AllButtons = GameObject.Find ("LeftSide");
        if(PlayerPrefs.GetInt("PlayerBattle") != 0)
        {
            int amount = PlayerPrefs.GetInt("research_building");

            // Discount by research level: a MoneyCost of 50 at level 3 becomes 40, and levels
            // outside 0–5 leave it unchanged.
            if (amount == 0)
                MoneyCost = MoneyCost;
            else if (amount == 1)
                MoneyCost = MoneyCost - 3;
            else if (amount == 2)
                MoneyCost = MoneyCost - 5;
            else if (amount == 3)
                MoneyCost = MoneyCost - 10;
            else if (amount == 4)
                MoneyCost = MoneyCost - 15;
            else if (amount == 5)
                MoneyCost = MoneyCost - 20;
        }
    }
	
	void FixedUpdate () 
	{
		// Only children named exactly "LOCK" are toggled; this repeats every physics step, so a
		// change to IsLocked shows without further calls.
		foreach (Transform child in transform) 
		{
			if(child.name == "LOCK")
			{
				if(IsLocked)
				{
					NGUITools.SetActive(child.gameObject, true);
				}
				else 
				{
					NGUITools.SetActive(child.gameObject, false);
				}
			}
        }

        CheckUpdate();
	}
	
	public void CheckUpdate()
	{
		if(isChecking)
		{
			int powernum = int.Parse(PowerUsed);
			// Absolute value, so "-15" and "15" both need 15 power; the two objects named below
			// are treated as needing none.
			int usablepower = Mathf.Abs(powernum);

			if(gameObject.name == "PowerPlantIcon" || gameObject.name == "AdvancedPowerGen")
			{
				usablepower = 0;
			}

			if(usablepower > MainUI.GetComponent<PowerBars>().CurrentPower )
			{
				MainUI.GetComponent<MasterGUI>().CostEnergyLabel.color = Color.red;
				NotEnoughPower = true;
			}
			else 
			{
				NotEnoughPower = false;
				MainUI.GetComponent<MasterGUI>().CostEnergyLabel.color = Color.white;
			}



			// A zero requirement always counts as enough power, even when CurrentPower is below
			// zero.
			if(usablepower == 0)
			{
				NotEnoughPower = false;
				MainUI.GetComponent<MasterGUI>().CostEnergyLabel.color = Color.white;
			}
			
			
			
			if(MoneyCost > MainUI.GetComponent<PowerBars>().MyMoney)
			{
				MainUI.GetComponent<MasterGUI>().CostMoneyLabel.color = Color.red;
				NotEnoughMoney = true;
			}
			else 
			{
				NotEnoughMoney = false;
				MainUI.GetComponent<MasterGUI>().CostMoneyLabel.color = Color.white;
			}
			
			// While either cost is short, the button keeps checking every FixedUpdate. Once both
			// fit, checking stops, so a later drop in money or power is not seen until
			// ChooseObjects runs again.
			if(NotEnoughPower || NotEnoughMoney)
			{
				MainUI.GetComponent<MasterGUI>().HideConfirmObjectButton();
				isChecking = true;
			}
			else 
			{
				MainUI.GetComponent<MasterGUI>().ShowConfirmObjectButton();
				isChecking = false;
			}
		}
	}
	
	
	public void ChooseObjects()
	{
		//Disable all buttons and choose only one
		ObjectPurchases[] optsArray = AllButtons.GetComponentsInChildren<ObjectPurchases>();
		
		// Clearing every sibling's flag first leaves only this button's CheckUpdate driving the
		// shared labels and confirm button.
		foreach(ObjectPurchases opts in optsArray)
		{
			opts.isChecking = false;;
		}
		
		//Enable the one the people chooses
		isChecking = true;
		
		
		NGUITools.SetActive(MainUI.GetComponent<MasterGUI>().CannonShootMenu, false);

		MainUI.GetComponent<MasterGUI>().ChangeLightAreaSize(objwidth);
		if(IsLocked == false)
		{
			// The old preview is destroyed before the new one is stored, so PointerPlace holds one
			// ghost at a time.
			Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
			GameObject ghost = Instantiate(Resources.Load(ResourceName)) as GameObject;
			// The copy loses its PhotonView, Rigidbody, BoxCollider, MoneyGen, Power, PowerGen and
			// Health so it serves only as a placement preview.
			Destroy (ghost.GetComponent<PhotonView>());
			Destroy (ghost.GetComponent<Rigidbody>());
			Destroy (ghost.GetComponent<BoxCollider>());
			Destroy (ghost.GetComponent<MoneyGen>());
			Destroy (ghost.GetComponent<Power>());
			Destroy (ghost.GetComponent<PowerGen>());
			Destroy (ghost.GetComponent<Health>());
			
			Debug.Log("can build comtowers");
			ghost.gameObject.name = "ghost-" + ghost.gameObject.name; 
			Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().BuildingWidth = objwidth;
			Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject = ghost;
			Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().IncreaseY = IncreaseYAmount;
			NGUITools.SetActive(MainUI.GetComponent<MasterGUI>().GameObjectText, false);
			MainUI.GetComponent<MasterGUI>().CostUserObject = MoneyCost;
			MainUI.GetComponent<MasterGUI>().PlaceableObject = ObjectName;


			

			
			MainUI.GetComponent<MasterGUI>().PlacementExactLocation.gameObject.SetActive(true);
			MainUI.GetComponent<MasterGUI>().PlacementIconArea.gameObject.SetActive(true);
			
			MainUI.GetComponent<MasterGUI>().ChangeEneryCostLabel(PowerUsed);
			MainUI.GetComponent<MasterGUI>().ChangeMoneyCostLabel(""+MoneyCost);
			NGUITools.SetActive(PlacementArea, true);
		}
		else 
		{
			// A locked choice still sets isChecking above, but here it only removes the current
			// preview and hides the placement indicators.
			GameObject ghost = Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject;
			Destroy(ghost);
			
			MainUI.GetComponent<MasterGUI>().PlacementExactLocation.gameObject.SetActive(false);
			MainUI.GetComponent<MasterGUI>().PlacementIconArea.gameObject.SetActive(false);
			Debug.Log("Object Locked");
		}

	}
}
