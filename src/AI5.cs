/*
 * Drives a computer opponent on a fixed script. Start spawns its main tower, hands it and the
 * player's tower to the camera tween, and schedules UpdateAIFuntions to run once per second. Each
 * of those calls turns the elapsed level time into whole seconds. At listed seconds it either
 * spawns buildings beside the tower through PlaceObject or fires cannons and missiles through the
 * null-guarded helpers. At second 338 the script switches to a repeating 45-step rage loop that
 * keeps firing and rebuilds destroyed cannons and the first missile, while Update checks the
 * tower's health every frame and reports a win once it reaches zero.
 */
using UnityEngine;

public class AI5 : MonoBehaviour {

	public GameObject AIMainTower;
	/// <summary>
	/// These slots are filled by PlaceObject only when its key matches a branch; otherwise they
	/// stay null, and the firing helpers then do nothing for them.
	/// </summary>
	public GameObject Cannon1,Cannon2,Cannon3,Cannon4;
	public GameObject TallCannon1, TallCannon2;
	
	public GameObject MoneyGen1, MoneyGen2, MoneyGen3, MoneyGen4, MoneyGen5;
	public GameObject PowerPlant1,PowerPlant2,PowerPlant3,PowerPlant4,PowerPlant5;
	public GameObject BattleLab1, BattleLab2;
	public GameObject ComTower1, ComTower2;
	public GameObject Rebar1,Rebar2,Rebar3,Rebar4,Rebar5;
	public GameObject LaunchPad1, LaunchPad2;
	public GameObject Missle1,Missle2,Missle3;
	public GameObject Airplane1,Airplane2,Jet1,Jet2;
	public GameObject Laser1,Laser2,Laser3;
	public GameObject AntiAir1,HealthRegen;

	/// <summary>
	/// Holds whole seconds since level load, recomputed on each scheduled call; the timeline
	/// compares it against exact integers.
	/// </summary>
	public float RealTime;
	/// <summary>
	/// Counts scheduled calls since rage mode began, running from 1 up to 45 before wrapping back
	/// to 0.
	/// </summary>
	public float RageTime;

	/// <summary>
	/// Update copies this from the tower's Health component every frame.
	/// </summary>
	public int MainTowerHealth;
	/// <summary>
	/// Set to true at second 338, and nothing here clears it again, so the scripted timeline never
	/// runs after that point.
	/// </summary>
	public bool RageMode;

	// Use this for initialization
	void Start () {
		RealTime = 0;
		AIMainTower = Instantiate(Resources.Load("maintower")) as GameObject;
		// This is an absolute position; every later PlaceObject offset is measured from this x.
		AIMainTower.transform.position = new Vector3(310,6,0);
		AIMainTower.tag = "UserObject";

		// The camera tween must receive both towers before StartTween is called.
		Camera.main.GetComponent<TweenEnemy>().EnemyTower = AIMainTower;
		Camera.main.GetComponent<TweenEnemy>().MyTower = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
		Camera.main.GetComponent<TweenEnemy>().StartTween();

		// Starts at once and repeats every second, so the timeline and the rage counter each
		// advance one step per call.
		InvokeRepeating("UpdateAIFuntions", 0, 1);
	}

	/// <summary>
	/// Loads the prefab named objname from Resources and places it at the tower's x plus dist, at
	/// height y and depth 0. For example, dist -11.21225 with the tower at 310 gives x 298.78775.
	/// The obj key then picks which field keeps the reference and which AI settings are added; a
	/// key that matches no branch still spawns the object but keeps no reference to it.
	/// </summary>
	public void PlaceObject(string obj, string objname, float dist,float y = 0){
		GameObject newobj = Instantiate(Resources.Load(objname)) as GameObject;
		newobj.transform.position = new Vector3(AIMainTower.transform.position.x + dist,y,0);
		Debug.Log("making object: " + obj);
		// Cannon keys mark the Cannon component as AI-owned and attach an AiCannon behaviour to
		// the same object.
		if(obj == "Cannon1"){
			Cannon1 = newobj;
			Cannon1.GetComponent<Cannon>().AiCannon = true;
			newobj.AddComponent<AiCannon>();
		}else if (obj == "Cannon2"){
			Cannon2 = newobj;
			Cannon2.GetComponent<Cannon>().AiCannon = true;
			newobj.AddComponent<AiCannon>();
		}else if (obj == "TallCannon1"){
			TallCannon1 = newobj;
			TallCannon1.GetComponent<Cannon>().AiCannon = true;
			newobj.AddComponent<AiCannon>();
		}else if (obj == "TallCannon2"){
			TallCannon2 = newobj;
			TallCannon2.GetComponent<Cannon>().AiCannon = true;
			newobj.AddComponent<AiCannon>();
		}else if (obj == "BattleLab1"){
			BattleLab1 = newobj;
		}else if (obj == "MoneyGen1"){
			MoneyGen1 = newobj;
		}else if (obj == "MoneyGen2"){
			MoneyGen2 = newobj;
		}else if (obj == "MoneyGen3"){
			MoneyGen3 = newobj;
		}else if (obj == "AntiAir1"){
			AntiAir1 = newobj;
		}else if (obj == "LaunchPad1"){
			LaunchPad1 = newobj;
		}else if (obj == "LaunchPad2"){
			LaunchPad2 = newobj;
		}else if (obj == "Missile1"){
			Missle1 = newobj;
			newobj.AddComponent<MissileAI>();
		}else if (obj == "Missile2"){
			Missle2 = newobj;
			newobj.AddComponent<MissileAI>();
		}else if (obj == "Laser1"){
			// Only Laser1 sets the Laser's IsAI flag; Laser2 is stored without it.
			Laser1 = newobj;
			newobj.GetComponent<Laser>().IsAI = true;
		}else if (obj == "Laser2"){
			Laser2 = newobj;
		}else if (obj == "PowerPlant1"){
			PowerPlant1 = newobj;
		}else if (obj == "PowerPlant2"){
			PowerPlant2 = newobj;
		}else if (obj == "PowerPlant3"){
			PowerPlant3 = newobj;
		}
	}

	/// <summary>
	/// Any dir other than "left" rotates the cannon right.
	/// </summary>
	public void RotateCannon(GameObject obj, string dir){
		if(obj != null){
			if(dir == "left"){
				obj.GetComponent<Cannon>().RotateLeft();
			}else{
				obj.GetComponent<Cannon>().RotateRight();
			}
		}
	}

	public void StopCannonRotate(GameObject obj){
		if(obj != null){
			obj.GetComponent<Cannon>().StopAllRotate();
		}
	}

	/// <summary>
	/// Relies on Unity's overloaded equality, under which a destroyed GameObject compares equal to
	/// null, so this returns false once the object is destroyed.
	/// </summary>
	public bool IsObjectAlive(GameObject obj){
		if(obj != null){
			return true;
		}
		return false;
	}

	public void ShootCannon(GameObject obj, string bullet){
		if(obj != null){
			obj.GetComponent<Cannon>().ShootBulletType(bullet);
		}
	}

	public void ShootMultipleCannon(GameObject obj, string bullet){
		if(obj != null){
			// Fires a burst through ShootMultiple with a fixed count of 5.
			obj.GetComponent<Cannon>().ShootMultiple(bullet,5);
		}
	}

	public void LaunchMissile(GameObject obj){
		if(obj != null){
			obj.GetComponent<Flight>().LaunchMissile();
		}
	}

public void UpdateAIFuntions(){
	// Multiplies by 10, rounds, then integer-divides by 10, which drops the tenth. For example,
	// 4.37 s gives 43.7, which rounds to 44, and 44/10 is 4. The result is always a whole number,
	// so the exact == checks below can match.
	RealTime = ((int)Mathf.Round(Time.timeSinceLevelLoad*10))/10;

	// Each second matches at most one branch of this chain, so the script acts as a timeline with
	// one action per listed second.
	if(RageMode == false){
		if(RealTime == 4){
			// Build entries give an x offset from the main tower and an absolute y; negative
			// offsets place objects toward lower x.
			PlaceObject("MoneyGenerator1","MoneyGenerator",-11.21225f,-0.3193448f);
		}else if(RealTime == 8){
			PlaceObject("MoneyGenerator2","MoneyGenerator",-38.49436f,-0.3193448f);
		}else if(RealTime == 17){
			PlaceObject("PowerPlant1","powerplant",-19.89519f,(-1.119347f));
		}else if(RealTime == 24){
			PlaceObject("Cannon1", "Cannon", -67.35217f, -1.119347f);
		}else if(RealTime == 29){
			ShootCannon(Cannon1, "BulletBasic");
		}else if(RealTime == 30){
			ShootMultipleCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 31){
			ShootCannon(Cannon1,"EMPBomb");
		}else if(RealTime == 33){
			ShootCannon(Cannon1,"LongRangeBullet");
		}else if(RealTime == 42){
			PlaceObject("MoneyGenerator3","MoneyGenerator",-28.44509f,-0.3193448f);
		}else if(RealTime == 49){
			PlaceObject("PowerPlant2","powerplant",22.60489f,(-1.119347f));
		}else if(RealTime == 50){
			ShootMultipleCannon(Cannon1,"LongRangeBullet");
		}else if(RealTime == 52){
			PlaceObject("ComTower1","ComTower",12.39793f,3.580653f);
		}else if(RealTime == 59){
			PlaceObject("MoneyGenerator4","MoneyGenerator",37.71877f,-0.3193467f);
		}else if(RealTime == 73){
			PlaceObject("PowerPlant3","powerplant",44.84627f,(-1.119347f));
		}else if(RealTime == 75){
			ShootMultipleCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 76){
			PlaceObject("BattleLab1","BattleLab",30.52139f,3.680652f);
		}else if(RealTime == 86){
			PlaceObject("Rebar1","HeavyRebarVert",-24.29063f,4.080655f);
		}else if(RealTime == 87){
			ShootMultipleCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 89){
			PlaceObject("Rebar2","HeavyRebarHori",-24.29063f,13.72077f);
		}else if(RealTime == 95){
			PlaceObject("LaunchPad1","LaunchPad",-24.29063f,18.58128f);
		}else if(RealTime == 104){
			PlaceObject("Airplane1","Airplane",-24.29063f,23.02069f);
		}else if(RealTime == 106){
			ShootCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 108){
			ShootMultipleCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 120){
			PlaceObject("HealthRegen","HealthRegen",53.72853f,(-0.8193486f));
		}else if(RealTime == 147){
			PlaceObject ("PowerPlant4","powerplant",-46.91022f,(-1.119347f));
		}else if(RealTime == 153){
			PlaceObject("TallCannon1","TallCannon",61.71472f,2.880653f);
		}else if(RealTime == 159){
			ShootCannon(TallCannon1,"LongRangeBullet");
		}else if(RealTime == 162){
			ShootMultipleCannon(TallCannon1,"LongRangeBullet");
		}else if(RealTime == 163){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 173){
			PlaceObject("NukePowerGen","NukePowerGen",-60.19972f,0.08065319f);
		}else if(RealTime == 175){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 179){
			PlaceObject("Rebar3","HeavyRebarVert",-52.71304f,4.080655f);
		}else if(RealTime == 184){
			PlaceObject("Rebar4","HeavyRebarHori",-52.71304f,13.72067f);
		}else if(RealTime == 186){
			ShootCannon(TallCannon1,"EMPBomb");
		}else if(RealTime == 191){
			PlaceObject("LaunchPad2","LaunchPad",-52.71304f,18.5809f);
		}else if(RealTime == 192){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 204){
			// Missile1 and Missile2 load different prefabs, and each is launched a few seconds
			// after it is placed.
			PlaceObject("Missile1","Missile",-54.39088f,23.81972f);
		}else if(RealTime == 207){
			LaunchMissile(Missle1);
		}else if(RealTime == 208){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 211){
			ShootCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 215){
			PlaceObject("Missile2","Missile2",-51.55009f,23.37026f);
		}else if(RealTime == 220){
			LaunchMissile(Missle2);
		}else if(RealTime == 230){
			PlaceObject("Rebar5","HeavyRebarVert",18.34285f,4.080655f);
		}else if(RealTime == 234){
			PlaceObject("Rebar6","HeavyRebarHori",18.34285f,13.7207f);
		}else if(RealTime == 235){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 236){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 237){
			ShootMultipleCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 238){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 239){
			ShootMultipleCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 264){
			PlaceObject("AntiAirCannon","AntiAirCannon",18.34285f,18.18149f);
		}else if(RealTime == 274){
			PlaceObject("MoneyGenerator5","MoneyGenerator",38.63007f,-0.3193448f);
		}else if(RealTime == 276){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 280){
			PlaceObject("Rebar5","HeavyRebarVert",56.72853f,4.080655f);
		}else if(RealTime == 281){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 282){
			ShootCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 285){
			PlaceObject("Rebar6","HeavyRebarHori",56.72853f,13.72072f);
		}else if(RealTime == 309){
			PlaceObject("NukePowerGen","NukePowerGen",56.72853f,19.08082f);
		}else if(RealTime == 310){
			ShootCannon(Cannon1,"BulletBasic");
		}else if(RealTime == 322){
			PlaceObject("TallCannon2","TallCannon",68.60008f,2.880653f);
		}else if(RealTime == 325){
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RealTime == 326){
			ShootMultipleCannon(TallCannon2,"BulletBasic");
		}else if(RealTime == 327){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 329){
			ShootMultipleCannon(TallCannon1,"BulletBasic");
		}else if(RealTime == 330){
			// Reuses the Missile2 key, so the new missile replaces the reference in Missle2 and is
			// the one launched at 335.
			PlaceObject ("Missile2","Missile2",-51.55009f,23.37026f);
		}else if(RealTime == 335){
			LaunchMissile(Missle2);
		}else if(RealTime == 338){
			// RageTime is cleared first. Because the rage block below runs in this same call, its
			// first step happens immediately and leaves RageTime at 1.
			RageTime = 0;
			RageMode = true;
		}
	}
	if(RageMode == true){
		// This float counter goes up by one per call; the branches fire only on exact whole
		// values.
		RageTime ++;

		if(RageTime == 2){
			// All shots go through ShootCannon, so a cannon that is destroyed or was never placed
			// is skipped without error.
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RageTime == 5){
			ShootCannon(TallCannon2,"BulletBasic");
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RageTime == 6){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(Cannon2,"LongRangeBullet");
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 7){
			ShootCannon(TallCannon2,"EMPBomb");
		}else if(RageTime == 9){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RageTime == 10){
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 11){
			ShootCannon(Cannon1,"EMPBomb");
		}else if(RageTime == 12){
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 13){
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RageTime == 18){
			ShootCannon(Cannon1,"EMPBomb");
			ShootCannon(TallCannon1,"BulletBasic");
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 21){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"BulletBasic");
		}else if(RageTime == 24){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"EMPBomb");
		}else if(RageTime == 28){
			ShootCannon(TallCannon2,"BulletBasic");
			ShootCannon(TallCannon1,"LongRangeBullet");
		}else if(RageTime == 38){
			// Missle1 holds an object only after Missile1 was spawned at second 204 or respawned
			// at step 45; otherwise this launch does nothing.
			LaunchMissile(Missle1);
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"LongRangeBullet");
		}else if(RageTime == 40){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"LongRangeBullet");
		}else if(RageTime == 41){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 42){
			ShootCannon(TallCannon1,"LongRangeBullet");
			ShootCannon(TallCannon2,"EMPBomb");
		}else if(RageTime == 44){
			ShootCannon(Cannon1,"BulletBasic");
			ShootCannon(TallCannon1,"LongRangeBullet");
			ShootCannon(TallCannon2,"BulletBasic");
		}else if(RageTime == 45){
			//change rage time to make towers constantly build
			if(!IsObjectAlive(Missle1)){
				// Rebuilds each destroyed piece at its original offset using its original key, so
				// the new object lands back in its field and gets its AI components again.
				PlaceObject("Missile1","Missile",-54.39088f,23.81972f);
			}
			if(!IsObjectAlive(Cannon1)){
				PlaceObject("Cannon1", "Cannon", -67.35217f, -1.119347f);
			}
			if(!IsObjectAlive(TallCannon1)){
				PlaceObject("TallCannon1","TallCannon",61.71472f,2.880653f);
			}
			if(!IsObjectAlive(TallCannon2)){
				PlaceObject("TallCannon2","TallCannon",68.60008f,2.880653f);
			}
			// Wrapping to 0 makes the rage pattern repeat every 45 calls, so this rebuild check
			// also comes round every 45 seconds.
			RageTime = 0;
		}
	}
}

	// Update is called once per frame
	void Update () {
		// This guard keeps the health read off a destroyed or missing tower.
		if(AIMainTower != null){
			MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;
			if(MainTowerHealth <= 0){
				// Runs on every frame in which the tower object still exists with health at or
				// below zero.
				GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
			}
		}	

	}

	/// <summary>
	/// Performs the same null test as IsObjectAlive.
	/// </summary>
	public bool CheckIfObjectAlive(GameObject obj){
		if(obj != null){
			return true;
		}else{
			return false;
		}
	}
}
