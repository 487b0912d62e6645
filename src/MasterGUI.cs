using UnityEngine;

//Attached to: UI Root of the battle scene

//This class starts a battle (AI of the level and starting money), holds the battle's menus and counters, and carries the buttons
//of the shared shoot and flight menus and the placement confirm over to the selected object
public class MasterGUI : MonoBehaviour {

	//Menus
	public GameObject CannonMenu;
	public GameObject BuildingMenu;
	public GameObject AmmoMenu;
	public GameObject AirCraftMenu;
	public GameObject AircraftFlightMenu;
	public GameObject CannonShootMenu;
	public GameObject ConfirmExitMenu;

	//Placement
	public GameObject PlacementExactLocation;
	public GameObject PlacementIconArea;
	public GameObject ConfirmObjectButton;
	public GameObject LightArea;
	public GameObject GameObjectText;
	public UILabel CostMoneyLabel;
	public UILabel CostEnergyLabel;
	public string PlaceableObject;
	public int CostUserObject;

	public GameObject MyCapitalTower;
	public GameObject SelectedGameObject;
	public float FuelGuageWidth;

	//Camera zoom: 6 is the widest view
	public float ZoomAmount = 3;
	public int StartMoney = 100;

	//Counters read by PlayerAI and the coin reward
	public int BulletsShot;
	public int MissilesShot;
	public int AircraftsShot;
	public int TotalObjectsBuilt;

	void Start () {
		PlayerPrefs.SetInt("Money", StartMoney);

		// single player levels get their scripted AI, the tutorial plays against the first one
		if(PlayerPrefs.GetInt("Multiplayer") == 0 && PlayerPrefs.GetInt("BuildMode") == 0 && PlayerPrefs.GetInt("PlayerBattle") == 0)
		{
			int level = PlayerPrefs.GetInt("Level");
			if(level == 1 || level == 9999) { gameObject.AddComponent<AI1>(); }
			else if(level == 2) { gameObject.AddComponent<AI2>(); }
			else if(level == 3) { gameObject.AddComponent<AI3>(); }
			else if(level == 4) { gameObject.AddComponent<AI4>(); }
			else if(level == 5) { gameObject.AddComponent<AI5>(); }
		}

		HideAllMenus();
	}

	public void ZoomFunction() {
		Camera.main.orthographicSize = ZoomAmount * 15f;
	}

	public void HideAllMenus() {
		NGUITools.SetActive(CannonShootMenu, false);
		NGUITools.SetActive(AircraftFlightMenu, false);
		NGUITools.SetActive(ConfirmExitMenu, false);
		EndPlacement();
	}

	public void EndPlacement() {
		PointerPlace pointer = PlacementExactLocation.GetComponent<PointerPlace>();
		Destroy(pointer.GhostObject);
		pointer.GhostObject = null;
		NGUITools.SetActive(PlacementExactLocation, false);
		NGUITools.SetActive(PlacementIconArea, false);
		NGUITools.SetActive(GameObjectText, true);
	}

	public void OpenCannonShootMenu() {
		HideAllMenus();
		NGUITools.SetActive(CannonShootMenu, true);
	}

	public void OpenAircraftFlightMenu() {
		NGUITools.SetActive(AircraftFlightMenu, true);
	}

	public void CloseAircraftFlightMenu() {
		NGUITools.SetActive(AircraftFlightMenu, false);
	}

	public void OpenExitMenu() {
		NGUITools.SetActive(ConfirmExitMenu, true);
	}

	//shoot menu, acting on the selected cannon
	public void ShootSelected() {
		if(SelectedGameObject == null) return;
		if(GameObject.Find("SelectedAmmo").GetComponent<ChangeAmmo>().CurrentAmountOfThisBullet > 0)
		{
			BulletsShot++;
		}
		SelectedGameObject.GetComponent<Cannon>().Shoot();
	}

	public void RotateSelectedLeft() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Cannon>().RotateLeft(); }
	}

	public void RotateSelectedRight() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Cannon>().RotateRight(); }
	}

	public void StopSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Cannon>().StopAllRotate(); }
	}

	//flight menu, acting on the selected aircraft or missile
	public void LiftUpSelected() {
		if(SelectedGameObject == null) return;
		AircraftsShot++;
		SelectedGameObject.GetComponent<Flight>().LiftUp();
	}

	public void FlyLeftSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Flight>().RotateLeft(); }
	}

	public void FlyRightSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Flight>().RotateRight(); }
	}

	public void StopFlyRotateSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Flight>().StopRotate(); }
	}

	public void DropBombSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Airplane>().DropBomb(); }
	}

	public void LandSelected() {
		if(SelectedGameObject != null) { SelectedGameObject.GetComponent<Airplane>().RelockAircraft(); }
	}

	//placement
	public void ChangeLightAreaSize(float width) {
		LightArea.transform.localScale = new Vector3(width, 1f, 1f);
	}

	public void ChangeEneryCostLabel(string power) {
		CostEnergyLabel.text = power;
	}

	public void ChangeMoneyCostLabel(string money) {
		CostMoneyLabel.text = money;
	}

	public void ShowConfirmObjectButton() {
		NGUITools.SetActive(ConfirmObjectButton, true);
	}

	public void HideConfirmObjectButton() {
		NGUITools.SetActive(ConfirmObjectButton, false);
	}

	//confirm button: build the chosen object where the pointer shows it
	public void ConfirmPlaceObject() {
		if(!PlacementIconArea.activeSelf) return;

		GameObject built = Instantiate(Resources.Load(PlaceableObject)) as GameObject;
		built.transform.position = PlacementExactLocation.GetComponent<PointerPlace>().CurrentGhostLocation;
		built.tag = "UserObject";
		built.GetComponent<Health>().IsOwner = true;

		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - CostUserObject);
		TotalObjectsBuilt++;

		EndPlacement();
		GetComponent<UnlockObjects>().UpdateLockedObjects();
	}

	public void GoHome() {
		Application.LoadLevel(0);
	}
}
