/*
 * Runs a scripted computer opponent in Unity. Start spawns the AI's main tower at x = 310, gives
 * it and the player's capital tower to the camera's TweenEnemy, and schedules UpdateAIFuntions
 * once per second. Each tick turns the time since level load into whole seconds and runs the build
 * or fire action listed for that second. At second 170 the script switches to rage mode, a 45-tick
 * loop of cannon shots that rebuilds missing cannons at its end. PlaceObject spawns prefabs
 * relative to the tower and stores some of them in the fields the shoot helpers read, while Update
 * watches the tower's health to report the win.
 */
using UnityEngine;

public class AI2 : MonoBehaviour {
    /// <summary>
    /// Created in Start. PlaceObject measures every x offset from this tower, so it must exist
    /// before the first PlaceObject call.
    /// </summary>
    public GameObject AIMainTower;
    /// <summary>
    /// PlaceObject fills one of these slots only when its key matches a branch there. The helpers
    /// skip a slot that is null or destroyed, so a lost piece stops acting.
    /// </summary>
    public GameObject Cannon1;
    public GameObject Cannon2;
    public GameObject Cannon3;
    public GameObject Cannon4;
    public GameObject TallCannon1;
    public GameObject TallCannon2;
    public GameObject MoneyGen1;
    public GameObject MoneyGen2;
    public GameObject MoneyGen3;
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
    /// Whole seconds since level load, set by UpdateAIFuntions and compared with == against the
    /// schedule.
    /// </summary>
    public float RealTime;
    /// <summary>
    /// Counts rage-mode ticks, one per UpdateAIFuntions call, and goes back to 0 at tick 45.
    /// </summary>
    public float RageTime;
    public int MainTowerHealth;
    /// <summary>
    /// Once true, the timed schedule no longer runs and only the rage loop does; nothing in this
    /// class sets it back to false.
    /// </summary>
    public bool RageMode;

    private void Start()
    {
        RealTime = 0;
        AIMainTower = Instantiate(Resources.Load("maintower")) as GameObject;
        AIMainTower.transform.position = new Vector3(310, 6, 0);
        AIMainTower.tag = "UserObject";
        Camera.main.GetComponent<TweenEnemy>().EnemyTower = AIMainTower;
        // GameObject.Find returns null when no active object is named "UI Root", and this line
        // would then throw.
        Camera.main.GetComponent<TweenEnemy>().MyTower = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
        Camera.main.GetComponent<TweenEnemy>().StartTween();
        // InvokeRepeating looks the method up by this string, so renaming UpdateAIFuntions without
        // changing the string stops the AI. The first call comes at once and the rest every
        // second. It is registered only after AIMainTower exists.
        InvokeRepeating("UpdateAIFuntions", 0f, 1f);
    }
    /// <summary>
    /// Spawns the Resources prefab objname at (tower x + dist, y, 0), and the obj key chooses the
    /// field and the setup. For example, Cannon1 at dist -61.64267 lands at x = 310 - 61.64267 =
    /// 248.35733. A key that matches no branch, such as "ComTower1", still spawns the object but
    /// keeps no reference to it.
    /// </summary>
    public void PlaceObject(string obj, string objname, float dist, float y = 0) {
        GameObject TempObject = Instantiate(Resources.Load(objname)) as GameObject;
        TempObject.transform.position = new Vector3(AIMainTower.transform.position.x + dist, y, 0);
        Debug.Log("making object: " + obj);
        // Cannon keys mark the Cannon component as AI-owned and attach an AiCannon behaviour to
        // the newly spawned object.
        if (obj == "Cannon1") {
            Cannon1 = TempObject;
            Cannon1.GetComponent<Cannon>().AiCannon = true;
            TempObject.AddComponent<AiCannon>();
        }
        if (obj == "Cannon2") {
            Cannon2 = TempObject;
            Cannon2.GetComponent<Cannon>().AiCannon = true;
            TempObject.AddComponent<AiCannon>();
        }
        if (obj == "TallCannon1") {
            TallCannon1 = TempObject;
            TallCannon1.GetComponent<Cannon>().AiCannon = true;
            TempObject.AddComponent<AiCannon>();
        }
        if (obj == "BattleLab1")
        {
            BattleLab1 = TempObject;
        }
        if (obj == "MoneyGen1") {
            MoneyGen1 = TempObject;
        }
        if (obj == "MoneyGen2") {
            MoneyGen2 = TempObject;
        }
        if (obj == "MoneyGen3") {
            MoneyGen3 = TempObject;
        }
        if (obj == "AntiAir1") {
            AntiAir1 = TempObject;
        }
        if (obj == "LaunchPad1") {
            LaunchPad1 = TempObject;
        }
        if (obj == "LaunchPad2") {
            LaunchPad2 = TempObject;
        }
        if (obj == "Missle1") {
            Missle1 = TempObject;
            // With int arguments, Random.Range excludes the upper bound, so Fuel is a whole number
            // from 85 to 99.
            Missle1.GetComponent<Flight>().Fuel = Random.Range(85, 100);
        }

        if (obj == "Laser1") {
            Laser1 = TempObject;
            TempObject.GetComponent<Laser>().IsAI = true;
         }
        if (obj == "Laser2") {
            Laser2 = TempObject;
        }
        if (obj == "PowerPlant1") {
            PowerPlant1 = TempObject;
        }
        if (obj == "PowerPlant2") {
            PowerPlant2 = TempObject;
        }
        if (obj == "PowerPlant3") {
            PowerPlant3 = TempObject;
        }
    }
    /// <summary>
    /// Any dir other than exactly "left" rotates right, including "Left". A null or destroyed obj
    /// makes the call do nothing.
    /// </summary>
    public void RotateCannon(GameObject obj, string dir) {
        if (obj != null) {
            if (dir == "left") {
                obj.GetComponent<Cannon>().RotateLeft();
            }
            else {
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
    /// Unity overloads == so that a destroyed GameObject equals null. This returns false both for a
    /// slot never filled and for a piece that has been destroyed.
    /// </summary>
    public bool IsObjectAlive(GameObject obj) {
        if (obj != null) {
            return true;
        }
        return false;

    }
    /// <summary>
    /// A missing cannon turns the scheduled shot into a no-op. The bullet string is passed on
    /// unchanged to Cannon.ShootBulletType.
    /// </summary>
    public void ShootCannon(GameObject obj, string bullet) {
        if (obj != null) {
            obj.GetComponent<Cannon>().ShootBulletType(bullet);
        }
    }
    public void UpdateAIFuntions () {
        // Rounds to tenths, casts to int, then divides by 10 as integers, which truncates to whole
        // seconds. For example, 4.04 s gives round(40.4) = 40 and 40 / 10 = 4, and 4.96 s gives 50
        // / 10 = 5.
        RealTime = ((int)(Mathf.Round(Time.timeSinceLevelLoad * 10))) / 10;
        if (!RageMode) {
            if (RealTime == 4) {
                PlaceObject("MoneyGen1","MoneyGenerator",-10.34862f, -0.3193467f);
            }
            if (RealTime == 7) {
                PlaceObject("MoneyGen2","MoneyGenerator",10.84441f, -0.3193448f);
            }
            if (RealTime == 16) {
                PlaceObject("PowerPlant1", "powerplant", -25.29102f, -1.119349f);
            }
            if (RealTime == 32) {
                PlaceObject("Cannon1","Cannon",-61.64267f, -1.119347f);
            }
            if (RealTime == 41) {
                PlaceObject("ComTower1","ComTower",-44.18848f, 3.580655f);
            }
            if (RealTime == 50) {
                PlaceObject("PowerPlant2","powerplant",-34.25069f, -1.119347f);
            }
            if (RealTime == 60) {
                PlaceObject("BattleLab1","BattleLab",17.68307f, 3.680654f);
            }

            if (RealTime == 68) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 69) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 71) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 74) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 75) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 78) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 80) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 84) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 87) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 105) {
                PlaceObject("TallCannon1","TallCannon",30.47334f, 2.880653f);
            }
            if (RealTime == 113) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 115) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 117) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 119) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 125) {
                ShootCannon(TallCannon1,"BulletBasic");
            }

            if (RealTime == 128) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 129) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 136) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 141) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 142) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 143) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 148) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 149) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 153) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 154) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 157) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 160) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 162) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 165) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            // Rage mode starts in this same call, so the block below also runs now and RageTime
            // becomes 1 on this tick.
            if (RealTime == 170) {
                RageTime = 0;
                RageMode = true;
            }


        }

        if (RageMode) {
            // The increment happens before the checks, so after the reset at 45 the next call sees
            // 1. The loop therefore repeats every 45 calls.
            RageTime++;
            if (RageTime == 2) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 5) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RageTime == 6) {
                ShootCannon(Cannon1,"BulletBasic");
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 9) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RageTime == 13) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 18) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 21) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 24) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 28) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 40) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 42) {
                ShootCannon(TallCannon1,"LongRangeBullet");

            }
            if (RageTime == 44) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            // At the end of each cycle, any cannon that is null or destroyed is rebuilt at its
            // original offset before the counter restarts.
            if (RageTime == 45) {
                if (!IsObjectAlive(Cannon1)) {
                    PlaceObject("Cannon1","Cannon",-61.64267f, -1.119347f);
                }
                if (!IsObjectAlive(TallCannon1)) {
                    PlaceObject("TallCannon1","TallCannon",30.47334f, 2.880653f);
                }
                RageTime = 0;
            }

        }

    }

    void Update() {
        // The tower reads as null once destroyed, and GetComponent on it would throw.
        if (AIMainTower != null) {
            MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;
            // Win is called on every frame on which health is zero or below while the tower object
            // still exists.
            if (MainTowerHealth <= 0) {
                GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
            }
        }
    }

    /// <summary>
    /// Returns false when obj is null or destroyed, as IsObjectAlive does.
    /// </summary>
    public bool CheckIfObjectAlive(GameObject obj) {
        if (obj != null) {
            return true;
        }
        return false;
    }
}
