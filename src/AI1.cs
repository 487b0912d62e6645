using UnityEngine;

//First battle: processes run every second, switching to rage mode after 142 seconds
//Each battle has all moves in a switch case for the Real Time, or time since loaded, at certain times
//In rage mode the enemy keeps harassing the player on its own timer
//Starter type battle, slowly develops into its defense and each of its moves are played at specific times

public class AI1 : MonoBehaviour {
	//objects the AI builds to form its basic defense and offense
	public GameObject AIMainTower; //AMT
	public GameObject Cannon1; //A1
	public GameObject Cannon2; //A2
	public GameObject Cannon3; //A3
	public GameObject Cannon4; //A4
	public GameObject MoneyGen1; //M1
	public GameObject MoneyGen2; //M2
	public GameObject MoneyGen3; //M3
	public GameObject PowerPlant1; //P1
	public GameObject PowerPlant2; //P2
	public GameObject PowerPlant3; //P3
	public GameObject PowerPlant4; //P4
	public GameObject PowerPlant5; //P5
	public GameObject BattleLab1; //B1
	public GameObject BattleLab2; //B2
	public GameObject ComTower1; //C1
	public GameObject ComTower2; //C2
	public GameObject HealthRegen; //H1
	//Both timers for battle processes, RealTime being the time elapsed since loading the battle
	public float RealTime; 
	public float RageTime;

	//Health of main tower to determine win/loss
	public int MainTowerHealth;
	public bool RageMode;

	// Use this for initialization
	void Start () {
		//Default real time set
		RealTime = 0f;

		//Load object in
		AIMainTower = Instantiate(Resources.Load("maintower")) as GameObject;
		// The AI tower is placed at x 310; every AI building is then set relative to this x.
		AIMainTower.transform.position = new Vector3(310f, 6f, 0f);
		// The "UserObject" tag means the unlock scan also finds this tower, but it has no name
		// that is matched there.
		AIMainTower.tag = "UserObject";
		//gives the camera tween the enemy tower
		Camera.main.GetComponent<TweenEnemy>().EnemyTower = AIMainTower;
		//gives the camera tween the player's own main tower
		Camera.main.GetComponent<TweenEnemy>().MyTower = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
		//starts the camera tween into the battle
		Camera.main.GetComponent<TweenEnemy>().StartTween();
		//invokes battle processes every 1 seconds using Real Time for processes
		InvokeRepeating("UpdateAIFuntions", 0, 1f);
	}

	//basic back and forth rotation funciton
	public void RotateCannon(GameObject obj, string dir){
		//Check if the object exists, if it doesnt DONT check for further details
		if(obj != null){

		if(dir == "left"){
			//turns cannon left
			obj.GetComponent<Cannon>().RotateLeft();
		}else{
			//turns cannon right
			obj.GetComponent<Cannon>().RotateRight();
		}
		}
	}
	//STOPS cannon from rotating back and forth
	public void StopCannonRotate(GameObject obj){
		if(obj != null)
			obj.GetComponent<Cannon>().StopAllRotate();

	}

	//Calls method that shoots a bullet of certain type
	public void ShootCannon(GameObject obj, string bullet){
		if(obj != null)
			obj.GetComponent<Cannon>().ShootBulletType(bullet);
	}

	//Builds an object from the given prefab at a distance from the AI main tower
	public void PlaceObject(string obj, string objname, float dist){

		//Create a object to place
		GameObject TempObject = Instantiate(Resources.Load(objname)) as GameObject;
		// Buildings sit at ground height 0, offset along x by dist; a negative dist puts them
		// behind the tower.
		TempObject.transform.position = new Vector3(AIMainTower.transform.position.x + dist, 0f, 0f);

		Debug.Log("making object: " + obj);

		//This object will be build specific if its a cannon the add the AiCannon class to it and set it to a variabe that can be referrenced later, otherwise just create and store it.
		if(obj == "Cannon1"){
			Cannon1 = TempObject;
			TempObject.AddComponent<AiCannon>();
		}else if(obj == "MoneyGen1"){
			MoneyGen1 = TempObject;
		}else if(obj == "PowerPlant1"){
			PowerPlant1 = TempObject;
		}
	}





	//UPDATE approximately every 1.0 SECONDS, this is where progression of battle is done
	public void UpdateAIFuntions(){
		//round time to whole seconds so it matches the cases below
		RealTime = (int)(Mathf.Round(Time.timeSinceLevelLoad * 10)) / 10;

		if(RageMode == false){
			// Each case fires on one exact second; if a repeat runs late and skips a second, that
			// move is lost.
			switch((int)RealTime){
			case 10:
				//Create power generator so later money buildings can be purchased 
				PlaceObject("PowerPlant1", "powerplant", 10f);
				break;

			case 13:
				//create first money generator, money will eventually be used to purchase cannons and more money generators
				PlaceObject("MoneyGen1", "MoneyGenerator", -15f);
				break;

			case 14:
				//create first and ONLY cannon of tier 1, 80 on x axis only place because it saves space in the back and this cannon defends from behind
				PlaceObject("Cannon1", "Cannon", -80f);
				break;

			// Shooting a destroyed cannon does nothing, because ShootCannon ignores null, so the
			// plan goes on without errors.
			case 18:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 36:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");

				//check if cannon is alive or dead, if its not alive build a new one
				if(IsObjectAlive(Cannon1) == false){
					PlaceObject("Cannon1", "Cannon", -80f);
				}
				break;

			case 42:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 50:
				//build a second money generator and add more revenue
				PlaceObject("MoneyGen2", "MoneyGenerator", 20f);

				//shoot a bullet also just in case its heavily defending, combinatorial attacks help AI as well as the player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 55:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 59:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 66:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 95:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 100:
				//rebuild the cannon if it was destroyed
				if(IsObjectAlive(Cannon1) == false){
					PlaceObject("Cannon1", "Cannon", -80f);
				}

				break;

			case 101:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 104:
				//rebuild the power plant if it was destroyed, then shoot
				if(IsObjectAlive(PowerPlant1) == false){
					PlaceObject("PowerPlant1", "powerplant", 10f);
				}
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 108:
				//rebuild the money generator if it was destroyed, then shoot
				if(IsObjectAlive(MoneyGen1) == false){
					PlaceObject("MoneyGen1", "MoneyGenerator", -15f);
				}
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 116:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 123:
				//shoot unguided AI bullet at player
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 142:
				//switch to rage mode and start the rage timer
				RageTime = 0;
				// Once on, rage mode is never turned off, and this switch no longer runs.
				RageMode = true;
				break;
			}
		}

		//rage mode runs on its own timer, which starts over after 45 seconds
		if(RageMode == true){
			// In rage mode the timer counts calls, not time since load, so each tick adds exactly
			// one.
			RageTime++; //Go by second
			switch((int)RageTime){
			case 2:
				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 13:
				//rebuild the cannon if it was destroyed
				if(IsObjectAlive(Cannon1) == false){
					PlaceObject("Cannon1", "Cannon", -80f);
				}
				break;

			case 24:

				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 44:

				ShootCannon(Cannon1, "BulletBasic");
				break;

			case 45:
				//restart the rage timer here
				RageTime = 0;
				break;
			}
		}
	}


	void Update(){
		if(AIMainTower != null){
			MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;

			//if the enemy main tower is destroyed, show win screen
			if(MainTowerHealth <= 0){
				// Win is called on every frame while the health is at or below 0; it acts only the first time.
				GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
			}
		}


	}


	//Returns false if the object is null, e.g. after it was destroyed
	public bool IsObjectAlive(GameObject obj){
		
		// A destroyed Unity object compares equal to null, so this also reports false for
		// buildings that have been destroyed.
		if(obj != null)
			return true;
		else
			return false;
	}
}
