/*
 * Runs a computer opponent. Every five seconds it rescans tagged objects into lists of cannons and
 * unlaunched missiles, then measures the shots fired and the health lost on the tracked capital
 * since the previous check. It turns those measurements into a fight level, and each level starts
 * a coroutine that fires random cannons on a timer; heavy activity also launches random missiles.
 * CheckAI must call CheckMyObjects before comparing against the Last* snapshots, and it writes new
 * snapshots only at its end. Update separately watches AIMainTower and calls Win when its health
 * reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAI : MonoBehaviour {

	public GameObject AIMainTower;

	private int lastLevelNum = 1;

	public float RealTime;


	//Logic
	public int ShootingAccuracyLevel = 1;
	public int BuildingCostLevel = 1;
	public int PowerIncreaseLevel = 1;
	public int MoneyIncreaseLevel = 1;
	public float RageTime;

	public int MainTowerHealth;

	//Number Objects
	public int LastBulletsShot;
	public int LastMissilesShot;
	public int LastAircraftShot;
	public int TotalObjsBuilt;
	public int FightingLevelNow;
	public int MyHealth, MyLastHealth;
	public int UserMoneyAmount;
	public UnlockObjects UserUnlocked;
	public MasterGUI UIRoot;

	//rage mode
	public bool RageMode;
	public bool CanShoot;
	public bool CanMissile;

	public List<GameObject> Cannons = new List<GameObject>();
	public List<GameObject> Missiles = new List<GameObject>();

	void Start () 
	{
		RealTime = 0;

		UserUnlocked = GetComponent<UnlockObjects>();
		UIRoot = GetComponent<MasterGUI>();

		// Runs at once and then every 5 seconds; the Last* counters make each run measure only
		// that window.
		InvokeRepeating("CheckAI", 0, 5);
	}

	public void StopAllAILevels()
	{
		// The volleys are started by IEnumerator in CannonShootIntense, which a stop by name does not
		// match, so all of this script's coroutines are stopped.
		StopAllCoroutines();
	}

	public void CheckAI()
	{
		CheckMyObjects();
		int resultLevel = 0;

		if(UserUnlocked.AmountMoneyGen)
		{
			CanShoot = true;
		}

		if(UserUnlocked.AmountBattleLab)
		{
			CanMissile = true;
		}
		    
	
		int ShotsSinceLast = UIRoot.BulletsShot - LastBulletsShot;
		int MissilesSinceLast = UIRoot.MissilesShot - LastMissilesShot;
		int AircraftcSinceLast = UIRoot.AircraftsShot - LastAircraftShot;
		// Positive when health fell: a last value of 60 and a current value of 45 give 15.
		int totalHealthDifference = MyLastHealth - MyHealth;
	

		// Tiers are checked from the top, so 11 shots launch two missiles and set level 4. The
		// missile, aircraft and health checks below run afterwards and overwrite resultLevel. For
		// example, 11 shots with a 22-point health drop end at level 6, with three missiles
		// launched.
		if(ShotsSinceLast >= 12)
		{
			LaunchAnyMissile();
			LaunchAnyMissile();
			LaunchAnyMissile();
			resultLevel = 5;
		}
		else if(ShotsSinceLast >= 10)
		{
			LaunchAnyMissile();
			LaunchAnyMissile();
			resultLevel = 4;
		}
		else if(ShotsSinceLast >= 7)
		{
			LaunchAnyMissile();
			resultLevel = 3;
		}
		else if(ShotsSinceLast >= 5)
		{
			resultLevel = 2;
		}
		else if(ShotsSinceLast >= 1)
		{
			resultLevel = 1;
		}
		else if(CanShoot)
		{
			if(TotalObjsBuilt > 4)
			{
				resultLevel = 2;
			}
			else 
			{
				resultLevel = 1;
			}
		}
		else if(UserUnlocked.AmountBattleLab)
		{
			resultLevel = 3;
		}
		else if(UserUnlocked.AmountLaser)
		{
			resultLevel = 3;
		}
		else if(UserUnlocked.AmountHealthRegen)
		{
			resultLevel = 4;
		}
		else if(TotalObjsBuilt >= 35)
		{
			resultLevel = 6;
		}
		else if(TotalObjsBuilt >= 25)
		{
			resultLevel = 5;
		}
		else if(TotalObjsBuilt >= 18)
		{
			resultLevel = 4;
		}
	
		
		if(MissilesSinceLast >= 1)
		{
			LaunchAnyMissile();
			resultLevel = 4;
		}
		
		if(AircraftcSinceLast >= 1)
		{
			LaunchAnyMissile();
			resultLevel = 3;
		}
		
		if(totalHealthDifference >= 35)
		{
			LaunchAnyMissile();
			resultLevel = 8;
		}
		else if(totalHealthDifference >= 20)
		{
			LaunchAnyMissile();
			resultLevel = 6;
		}
		else if(totalHealthDifference >= 10)
		{
			resultLevel = 5;
		}
		else if(totalHealthDifference >= 5)
		{
			resultLevel = 3;
		}
		else if(MyHealth <= 10)
		{
			LaunchAnyMissile();
			resultLevel = 7;
		}
		else if(MyHealth <= 20)
		{
			LaunchAnyMissile();
			resultLevel = 6;
		}



		// Level 0, reached when nothing above matches, starts no volley but still stops running
		// ones if the level changed.
		CannonShootIntense(resultLevel);
		


		LastBulletsShot = UIRoot.BulletsShot;
		LastMissilesShot = UIRoot.MissilesShot;
		LastAircraftShot = UIRoot.AircraftsShot;
		MyLastHealth = MyHealth;
	}

	public void CannonShootIntense(int level)
	{
		FightingLevelNow = level;
		
		// With an unchanged level nothing is stopped, so the new coroutine runs alongside any
		// unfinished one; level 1 waits 12 seconds, longer than the check interval.
		if(lastLevelNum != FightingLevelNow)
		{
			StopAllAILevels();
		}

		// Levels 1–4 fire single shots, for example level 3 fires two shots 2.5 seconds apart.
		// Levels 5–8 fire ShootMultiple volleys, with up to 32 volleys half a second apart.
		if(level == 1)
		{
			StartCoroutine(ShootCannonAtTime(1, 12));
		}
		else if(level == 2)
		{
			StartCoroutine(ShootCannonAtTime(1, 5));
		}
		else if(level == 3)
		{
			StartCoroutine(ShootCannonAtTime(2, 2.5f));
		}
		else if(level == 4)
		{
			StartCoroutine(ShootCannonAtTime(3, 1));
		}
		else if(level == 5)
		{
			StartCoroutine(ShootMultipleCannonAtTime(6, 1.2f));
		}
		else if(level == 6)
		{
			StartCoroutine(ShootMultipleCannonAtTime(12, .8f));
		}
		else if(level == 7)
		{
			StartCoroutine(ShootMultipleCannonAtTime(20, .5f));
		}
		else if(level == 8)
		{
			StartCoroutine(ShootMultipleCannonAtTime(32, .5f));
		}

		lastLevelNum = level;
	}


	IEnumerator ShootCannonAtTime(int times, float seconds)
	{
		for(int i=0;i < times;i++)
		{
			// The cannon is picked before the wait; an empty list or a cannon destroyed meanwhile
			// gives null, which ShootCannon skips.
			GameObject cannon = RandomCannon();
			yield return new WaitForSeconds(seconds);
			ShootCannon(cannon, "BulletBasic");
		}
	}

	IEnumerator ShootMultipleCannonAtTime(int times, float seconds)
	{
		for(int i=0;i < times;i++)
		{
			GameObject cannon = RandomCannon();
			yield return new WaitForSeconds(seconds);
			ShootMultipleCannon(cannon, "BulletBasic");
		}
	}

	private void LaunchAnyMissile()
	{
		if(Missiles.Count > 0)
		{
			// The list is refreshed only by CheckMyObjects, so several calls within one CheckAI
			// can pick the same missile.
			int it = Random.Range(0, Missiles.Count);
			LaunchMissile(Missiles[it]);
		}
	}


	public void LaunchMissile(GameObject obj)
	{
		if(obj != null){
			obj.GetComponent<Flight>().LaunchMissile();
		}
	}
	
	public void CheckMyObjects()
	{
		Cannons.Clear();
		Missiles.Clear();
		TotalObjsBuilt = UIRoot.TotalObjectsBuilt;

		UserMoneyAmount = GameObject.Find ("UI Root").GetComponent<PowerBars>().MyMoney;
		GameObject[] objectList = GameObject.FindGameObjectsWithTag("UserObject");

		// MyHealth comes from the Health on StrongBuilder's EnemyCapital, not from AIMainTower.
		MyHealth = GetComponent<StrongBuilder>().EnemyCapital.GetComponent<Health>().TotalHealth;

		if(objectList.Length > 0)
		{
			foreach( GameObject item in objectList )
			{

				Health ishealth = item.GetComponent<Health>();
				// Unity appends "(Clone)" to instantiated names; stripping it lets copies match
				// the plain names below.
				string itemname = item.name.Replace("(Clone)", string.Empty);

				if(ishealth != null && ishealth.IsOwner == false && itemname != "maintower")
				{


					if(itemname == "Cannon" || itemname == "TallCannon")
					{
						Cannons.Add(item);
					}
					else if(itemname == "Missile" || itemname == "Missile2")
					{
						if(!item.GetComponent<Flight>().IsLaunched)
						{
							Missiles.Add(item);
						}
					}
				}
			}
		}
	}

	//obj, objectname, float distance, float yheight
	public void PlaceObject(string obj, string objname, float dist, float y = 0)
	{
		
		// Only objname is loaded; obj is used just for the log. The object is placed dist along x
		// from AIMainTower, at height y and z 0.
		GameObject TempObject = Instantiate(Resources.Load(objname)) as GameObject;
		TempObject.transform.position = new Vector3(AIMainTower.transform.position.x + dist, y, 0);
		Debug.Log("making object: " + obj);
	}


	public void RotateCannon(GameObject obj, string dir)
	{
		if(obj != null)
		{
			if(dir == "left")
			{
				obj.GetComponent<Cannon>().RotateLeft();
			}
			else 
			{
				obj.GetComponent<Cannon>().RotateRight();
			}
		}
	}

	public void StopCannonRotate(GameObject obj)
	{
		if(obj != null)
		{
			obj.GetComponent<Cannon>().StopAllRotate();
		}
	}

	public bool IsObjectAlive(GameObject obj)
	{
		if(obj != null)
		{
			return true;
		}
		return false;
	}

	private GameObject RandomCannon()
	{
		if(Cannons.Count == 0)
		{
			return null;
		}
		int it = Random.Range(0, Cannons.Count);
		GameObject cannon = Cannons[it];
		return cannon;
	}

	public void ShootCannon(GameObject obj, string bullet)
	{
		if(obj != null)
		{
			obj.GetComponent<Cannon>().ShootBulletType(bullet);
		}
	}

	public void ShootMultipleCannon(GameObject obj, string bullet)
	{
		if(obj != null)
		{
			obj.GetComponent<Cannon>().ShootMultiple(bullet, 5);
		}
	}

	private bool GetShootChance()
	{
		int first = 0;
		int second = 0;

		// Integer Random.Range excludes its upper bound, so (1,4) gives values 1–3 and the two
		// draws match one time in three. With (1,3) they match one time in two, and with (1,2)
		// always; levels of 5 or more, and levels below 0, also return true.
		if(ShootingAccuracyLevel == 0)
		{
			first = Random.Range(1, 4);
			second = Random.Range(1, 4);
		}
		else if(ShootingAccuracyLevel == 1)
		{
			first = Random.Range(1, 4);
			second = Random.Range(1, 4);
		}
		else if(ShootingAccuracyLevel == 2)
		{
			first = Random.Range(1, 3);
			second = Random.Range(1, 3);
		}
		else if(ShootingAccuracyLevel == 3)
		{
			first = Random.Range(1, 3);
			second = Random.Range(1, 3);
		}
		else if(ShootingAccuracyLevel == 4)
		{
			first = Random.Range(1, 2);
			second = Random.Range(1, 2);
		}
		else if(ShootingAccuracyLevel >= 5)
		{
			first = 1;
			second = 1;
		}

		if(first == second)
		{
			return true;
		}
		return false;
	}
	
	public void UpdateAIFuntions()
	{
		// Rounds to one decimal: 12.34 becomes 123.4, then 123, then 12.3.
		RealTime = Mathf.Round(Time.timeSinceLevelLoad*10) / 10;
	}
	
	void Update () 
	{
		if(AIMainTower != null)
			{
				MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;
				if(MainTowerHealth <= 0)
				{
					GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
				}
			}
	}
	
	public bool CheckIfObjectAlive(GameObject obj)
	{
		if(obj != null)
		{
			return true;
		}
		return false;
	}
}
