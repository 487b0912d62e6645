/*
 * Drives a scripted computer opponent. Start spawns its main tower, gives both towers to the
 * camera's TweenEnemy, and starts a tick of UpdateAIFuntions about once a second. Each tick turns
 * the level time into whole seconds and runs the one scripted step for that second: it places
 * buildings through PlaceObject or fires and launches through the null-guarded helpers. At second
 * 265 the script switches to rage mode, which repeats a 45-tick firing loop and respawns missing
 * weapons at the end of each loop. Update separately watches the main tower's health and reports a
 * win.
 */
using UnityEngine;

public class AI4 : MonoBehaviour {

	/// <summary>
	/// These are slots for placed objects. PlaceObject fills the slot whose name it matches, and
	/// the firing helpers treat an empty or destroyed slot as a no-op.
	/// </summary>
	public GameObject AIMainTower;
	public GameObject Cannon1;
	public GameObject Cannon2;
	public GameObject Cannon3;
	public GameObject Cannon4;
	public GameObject TallCannon1;
	public GameObject TallCannon2;
	public GameObject MoneyGen1;
	public GameObject MoneyGen2;
	public GameObject MoneyGen3;
	public GameObject MoneyGen4;
	public GameObject MoneyGen5;
	public GameObject PowerPlant1;
	public GameObject PowerPlant2;
	public GameObject PowerPlant3;
	public GameObject PowerPlant4;
	public GameObject PowerPlant5;
	public GameObject BattleLab1;
	public GameObject BattleLab2;
	public GameObject ComTower1;
	public GameObject ComTower2;
	public GameObject Rebar1;
	public GameObject Rebar2;
	public GameObject Rebar3;
	public GameObject Rebar4;
	public GameObject Rebar5;
	public GameObject LaunchPad1;
	public GameObject LaunchPad2;
	public GameObject Missle1;
	public GameObject Missle2;
	public GameObject Missle3;
	public GameObject Airplane1;
	public GameObject Airplane2;
	public GameObject Jet1;
	public GameObject Jet2;
	public GameObject Laser1;
	public GameObject Laser2;
	public GameObject Laser3;
	public GameObject AntiAir1;
	public GameObject HealthRegen;
	/// <summary>
	/// Level time in whole seconds, recomputed on every tick and compared against the scripted
	/// schedule.
	/// </summary>
	public float RealTime;
	/// <summary>
	/// Counts ticks since rage mode began or last reset. It runs from 1 to 45 and then wraps back
	/// to 0.
	/// </summary>
	public float RageTime;
	/// <summary>
	/// Copied from the main tower's Health component on every frame in Update.
	/// </summary>
	public int MainTowerHealth;
	/// <summary>
	/// Once this is set, the scripted schedule is skipped and only the rage loop runs. Nothing in
	/// this class clears it.
	/// </summary>
	public bool RageMode;


	void Start() {
		RealTime = 0;
		// Must be assigned before the first tick, because PlaceObject positions every clone
		// relative to this tower's x.
		AIMainTower = Instantiate(Resources.Load("maintower")) as GameObject;
		AIMainTower.transform.position = new Vector3(310,6,0);
		AIMainTower.tag = "UserObject";
		Camera.main.GetComponent<TweenEnemy>().EnemyTower = AIMainTower;
		// The player's tower is read from the MasterGUI component on the UI Root object.
		Camera.main.GetComponent<TweenEnemy>().MyTower = (GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower);
		// StartTween is called only after both towers are assigned on TweenEnemy.
		Camera.main.GetComponent<TweenEnemy>().StartTween();
		// A delay of 0 and a period of 1 run the first tick at once and then once a second, so the
		// schedule below counts in ticks of about one second.
		InvokeRepeating("UpdateAIFuntions", 0.0f, 1.0f);
	}

	/// <summary>
	/// Loads the prefab named objname from Resources and places it at the main tower's x plus dist,
	/// at the given y and z 0. With the tower at x 310, a dist of -15.15503 lands near x 294.84.
	/// The clone is then stored in the field that matches obj. Cannon slots also flag the Cannon
	/// component as AI and add AiCannon, missile slots add MissileAI, and Laser1 sets IsAI. If obj
	/// matches no branch, the clone stays in the scene but is stored nowhere.
	/// </summary>
	public void PlaceObject(string obj,string objname, float dist, float y = 0) {
		GameObject clone;
		clone = Instantiate(Resources.Load(objname)) as GameObject;
		clone.transform.position = new Vector3(AIMainTower.transform.position.x + dist,y,0);
		Debug.Log("making object: " + obj);
		// Branches compare obj, the slot name, not objname, the prefab name. That is how one
		// prefab can fill different slots.
		if (obj == "Cannon1") {
			Cannon1 = clone;
			Cannon1.GetComponent<Cannon>().AiCannon = true;
			clone.AddComponent<AiCannon>();
		}
		else if (obj == "Cannon2") {
			Cannon2 = clone;
			Cannon2.GetComponent<Cannon>().AiCannon = true;
			clone.AddComponent<AiCannon>();
		}
		else if (obj == "TallCannon1") {
			TallCannon1 = clone;
			TallCannon1.GetComponent<Cannon>().AiCannon = true;
			clone.AddComponent<AiCannon>();
		}
		else if (obj == "BattleLab1") {
			BattleLab1 = clone;
		}
		else if (obj == "MoneyGen1") {
			MoneyGen1 = clone;
		}
		else if (obj == "MoneyGen2") {
			MoneyGen2 = clone;
		}
		else if (obj == "MoneyGen3") {
			MoneyGen3 = clone;
		}
		else if (obj == "AntiAir1") {
			AntiAir1 = clone;
		}
		else if (obj == "LaunchPad1") {
			LaunchPad1 = clone;
		}
		else if (obj == "LaunchPad2") {
			LaunchPad2 = clone;
		}
		else if (obj == "Missile1") {
			Missle1 = clone;
			clone.AddComponent<MissileAI>();
		}
		else if (obj == "Missile2") {
			Missle2 = clone;
			clone.AddComponent<MissileAI>();
		}
		else if (obj == "Laser1") {
			Laser1 = clone;
			clone.GetComponent<Laser>().IsAI = true;
		}
		else if (obj == "Laser2") {
			Laser2 = clone;
		}
		else if (obj == "PowerPlant1") {
			PowerPlant1 = clone;
		}
		else if (obj == "PowerPlant2") {
			PowerPlant2 = clone;
		}
		else if (obj == "PowerPlant3") {
			PowerPlant3 = clone;
		}
	}

	/// <summary>
	/// Any dir other than "left", including null, rotates right. A null or destroyed obj is
	/// ignored.
	/// </summary>
	public void RotateCannon(GameObject obj, string dir) {
		if (obj != null) {
			if (dir == "left") {
				obj.GetComponent<Cannon>().RotateLeft();
			} else {
				obj.GetComponent<Cannon>().RotateRight();
			}

		}
	}

	public void StopCannonRotate(GameObject obj) {
		if (obj != null) {
			obj.GetComponent<Cannon>().StopAllRotate();
		}
	}

	/// <summary>
	/// Unity's overloaded equality makes a destroyed GameObject compare equal to null, so this
	/// returns false once the object is gone. The rage loop uses it to decide what to respawn.
	/// </summary>
	public bool IsObjectAlive(GameObject obj) {
		if (obj != null) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Skips a missing cannon, so a scheduled shot from a cannon that is unplaced or destroyed does
	/// nothing.
	/// </summary>
	public void ShootCannon(GameObject obj, string bullet) {
		if (obj != null) {
			obj.GetComponent<Cannon>().ShootBulletType(bullet);
		}
	}
	public void ShootMultipleCannon(GameObject obj, string bullet) {
		if (obj != null) {
			// Always passes 5 to ShootMultiple along with the bullet name.
			obj.GetComponent<Cannon>().ShootMultiple(bullet,5);
		}
	}

	/// <summary>
	/// Launches through the Flight component on the placed missile object, not through a Cannon.
	/// </summary>
	public void LaunchMissile(GameObject obj) {
		if (obj != null) {
			obj.GetComponent<Flight>().LaunchMissile();
		}
	}

	public void UpdateAIFuntions() {
		// Rounds the level time to tenths, then integer-divides by 10, which drops the tenth. At
		// 3.04 s, round(30.4) is 30 and 30/10 is 3. At 2.96 s the rounding also gives 30, so 3. At
		// 3.96 s it gives 40, so 4. With one tick per second, each scheduled second normally
		// matches one tick.
		RealTime = (int)(Mathf.Round(Time.timeSinceLevelLoad * 10)) / 10;
		// The chain runs at most one scripted step per tick, and seconds that are not listed do
		// nothing.
		if (!RageMode) {
			if (RealTime == 3) {
				PlaceObject("MoneyGenerator1","MoneyGenerator",-15.15503f, -0.3193448f);
			} else if (RealTime == 7) {
				PlaceObject("MoneyGenerator2","MoneyGenerator", 10.78723f, -0.3193448f);
			} else if (RealTime == 13) {
				PlaceObject("PowerPlant1","powerplant", -9.179779f, -1.119347f);
			} else if (RealTime == 26) {
				PlaceObject("MoneyGenerator3","MoneyGenerator",18.64325f, -0.3193467f);
			} else if (RealTime == 37) {
				PlaceObject("ComTower1","ComTower",-24.4679f, 3.580653f);
			} else if (RealTime == 45) {
				PlaceObject("PowerPlant2","powerplant", 36.56859f, -1.119347f);
			} else if (RealTime == 62) {
				PlaceObject("BattleLab1","BattleLab",  26.48169f, 3.680654f);
			} else if (RealTime == 71) {
				// Cannon1 is stored here, and the Cannon1 shots from second 73 on read this slot.
				PlaceObject("Cannon1","Cannon", -61.80511f, -1.119347f);
			} else if (RealTime == 73) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 75) {
				ShootMultipleCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 77) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 78) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 80) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 87) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 89) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 95) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 109) {
				PlaceObject("PowerPlant3","powerplant", 35.78543f, -1.119347f);
			} else if (RealTime == 114) {
				PlaceObject("LaunchPad1","LaunchPad",  46.3799f, -0.4193466f);
			} else if (RealTime == 118) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 120) {
				// Loads the Missile2 prefab but stores it in Missle1, which LaunchMissile fires at
				// second 125.
				PlaceObject("Missile1","Missile2",46.3799f, 4.370653f);
			} else if (RealTime == 125) {
				LaunchMissile(Missle1);
			} else if (RealTime == 128) {
				PlaceObject("TallCannon1","TallCannon", 55.95078f, 2.880653f);
			} else if (RealTime == 138) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 140) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 142) {
				ShootCannon(TallCannon1,"EMPBomb");
			} else if (RealTime == 145) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 146) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 148) {
				ShootMultipleCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 149) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 150) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 151) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 152) {
				// Places another missile into the same Missle1 slot, replacing the reference,
				// before the launch at second 155.
				PlaceObject("Missile1","Missile2",46.3799f, 4.370653f);
			} else if (RealTime == 153) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 155) {
				LaunchMissile(Missle1);
			} else if (RealTime == 158) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 164) {
				PlaceObject("HeavyRebarVert","HeavyRebarVert", -32.67455f, 4.080653f);
			} else if (RealTime == 167) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 168) {
				PlaceObject("HeavyRebarHori","HeavyRebarHori",  -32.67455f, 13.72069f);
			} else if (RealTime == 169) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 171) {
				ShootMultipleCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 175) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 180) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 182) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 184) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 187) {
				ShootMultipleCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 190) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 194) {
				PlaceObject("PowerPlant4","powerplant", -54.38706f, -1.119347f);
			} else if (RealTime == 202) {
				PlaceObject("LaunchPad2","LaunchPad", -32.67455f, 18.58129f);
			} else if (RealTime == 205) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 215) {
				PlaceObject("Rebar1","RebarVert", 14.85873f, 3.480653f);
			} else if (RealTime == 219) {
				PlaceObject("Rebar2","RebarHori", 14.85962f, 11.53077f);
			} else if (RealTime == 220) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 227) {
				PlaceObject("AntiAirCannon1","AntiAirCannon",  14.8615f, 15.33142f);
			} else if (RealTime == 233) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 234) {
				ShootCannon(Cannon1,"LongRangeBullet");
			} else if (RealTime == 237) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RealTime == 238) {
				ShootCannon(Cannon1,"EMPBomb");
			} else if (RealTime == 250) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 251) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RealTime == 255) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 257) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 258) {
				ShootMultipleCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 261) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RealTime == 265) {
				// RageTime is zeroed here, and the rage block below runs in this same tick, so the
				// first rage tick counts as 1.
				RageTime = 0;
				RageMode = true;
			}
		}
		if (RageMode) {
			// Ticks that are not listed fire nothing. Some steps fire two weapons, or also launch
			// the missile, in a single tick.
			RageTime++;
			if (RageTime == 2) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RageTime == 5) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RageTime == 6) {
				ShootCannon(Cannon1,"BulletBasic");
				ShootCannon(TallCannon1,"LongRangeBullet");
				LaunchMissile(Missle1);
			} else if (RageTime == 9) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 10) {
				ShootCannon(TallCannon1,"LongRangeBullet");
				ShootCannon(Cannon1,"EMPBomb");
			} else if (RageTime == 11) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 12) {
				ShootCannon(TallCannon1,"LongRangeBullet");
				ShootCannon(Cannon1,"EMPBomb");
			} else if (RageTime == 13) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 18) {
				ShootCannon(Cannon1,"BulletBasic");
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 21) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RageTime == 24) {
				ShootCannon(TallCannon1,"LongRangeBullet");
				ShootCannon(Cannon1,"EMPBomb");
			} else if (RageTime == 28) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 38) {
				ShootCannon(Cannon1,"BulletBasic");
			} else if (RageTime == 40) {
				ShootCannon(Cannon1,"BulletBasic");
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RageTime == 42) {
				ShootCannon(TallCannon1,"LongRangeBullet");
			} else if (RageTime == 44) {
				ShootCannon(TallCannon1,"BulletBasic");
			} else if (RageTime == 45) {
				// At tick 45, each missing weapon is placed again at its original offset. The
				// count then resets, so the next tick is 1 again, which gives a 45-tick loop.
				if (!IsObjectAlive(Missle1)) {
					PlaceObject("Missile1","Missile2",46.3799f, 4.370653f);
				}
				if (!IsObjectAlive(Cannon1)) {
					PlaceObject("Cannon1","Cannon", -61.80511f, -1.119347f);
				}
				if (!IsObjectAlive(TallCannon1)) {
					PlaceObject("TallCannon1","TallCannon", 55.95078f, 2.880653f);
				}
				RageTime = 0;
			}
		}
		
	}

	/// <summary>
	/// Runs every frame, independent of the one-second tick. While the main tower exists, its
	/// Health total is copied out, and every frame in which that total is at or below zero calls
	/// Win on the PowerBars component of UI Root.
	/// </summary>
	void Update() {
		// Win condition
		if (AIMainTower != null) {
			MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;
			if (MainTowerHealth <= 0) {
				GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
			}
		}
	}



	/// <summary>
	/// Returns false when obj is null, as IsObjectAlive does.
	/// </summary>
	public bool CheckIfObjectAlive(GameObject obj) {
		if (obj != null) {
			return true;
		} else {
			return false;
		}
	}











}
