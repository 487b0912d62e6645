/*
 * Runs a second scripted computer opponent in Unity, built the same way. Start creates the AI's
 * main tower at x = 310, connects it to the camera's TweenEnemy and calls UpdateAIFuntions every
 * second. Each call truncates the level time to whole seconds and runs the build or fire step
 * listed for that second. That includes EMP shots and five-shot volleys through
 * ShootMultipleCannon. From second 175 a 45-tick rage loop fires both cannons and rebuilds any
 * that are gone. PlaceObject spawns prefabs at offsets from the tower and stores some of them for
 * the shoot helpers, and Update reports the win when the tower's health runs out.
 */
using UnityEngine;

public class AI3 : MonoBehaviour {
    /// <summary>
    /// Created in Start. PlaceObject adds each dist to this tower's x, so the tower must exist
    /// before any PlaceObject call.
    /// </summary>
    public GameObject AIMainTower;
    /// <summary>
    /// PlaceObject assigns one of these slots only when its obj key matches a branch there. Keys
    /// used below such as "MoneyGenerator1", "Rebar1" and "PowerPlant4" match none, so those
    /// objects are spawned but not kept.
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
    /// Whole seconds since level load, compared with == against the schedule below.
    /// </summary>
    public float RealTime;
    /// <summary>
    /// Rage tick counter, raised by one per call and reset to 0 after tick 45.
    /// </summary>
    public float RageTime;
    public int MainTowerHealth;
    /// <summary>
    /// Once set, the timed schedule stops for good, because nothing here clears it.
    /// </summary>
    public bool RageMode;

    private void Start()
    {
        RealTime = 0;
        AIMainTower = Instantiate(Resources.Load("maintower")) as GameObject;
        AIMainTower.transform.position = new Vector3(310, 6, 0);
        AIMainTower.tag = "UserObject";
        Camera.main.GetComponent<TweenEnemy>().EnemyTower = AIMainTower;
        // GameObject.Find returns null if no active object is named "UI Root", and this line would
        // then throw.
        Camera.main.GetComponent<TweenEnemy>().MyTower = GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
        Camera.main.GetComponent<TweenEnemy>().StartTween();
        // The method is looked up by its string name, so a rename must update this string too. The
        // first call is immediate and the rest come every second, always after AIMainTower exists.
        InvokeRepeating("UpdateAIFuntions", 0f, 1f);
    }
    /// <summary>
    /// Places the prefab at (310 + dist, y, 0). For example, Cannon1 at dist -70.4494 lands at x =
    /// 239.5506. Only keys with a branch below are stored, and any other key spawns an object that
    /// no field points to.
    /// </summary>
    public void PlaceObject(string obj, string objname, float dist, float y = 0) {
        GameObject TempObject = Instantiate(Resources.Load(objname)) as GameObject;
        TempObject.transform.position = new Vector3(AIMainTower.transform.position.x + dist, y, 0);
        Debug.Log("making object: " + obj);
        // The three cannon keys flag the Cannon component as AI-owned and add an AiCannon
        // behaviour to the new object.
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
            // Random.Range(int, int) excludes the maximum, giving Fuel a value from 85 to 99.
            Missle1.GetComponent<Flight>().Fuel = Random.Range(85, 100);
        }

        if (obj == "Laser1") {
            Laser1 = TempObject;
            // Laser1 is the only key that sets IsAI. The schedule spawns Laser1 at second 127 high
            // above the tower, at y = 19.3812.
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
    /// Any dir other than exactly "left" rotates right. A null or destroyed obj is ignored.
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
    /// Unity's == treats destroyed objects as null, so this returns false for both never-spawned
    /// and destroyed pieces. The rage loop relies on it to rebuild cannons.
    /// </summary>
    public bool IsObjectAlive(GameObject obj) {
        if (obj != null) {
            return true;
        }
        return false;

    }
    /// <summary>
    /// Passes the bullet name to ShootBulletType. The schedule uses "BulletBasic", "EMPBomb" and
    /// "LongRangeBullet".
    /// </summary>
    public void ShootCannon(GameObject obj, string bullet) {
        if (obj != null) {
            obj.GetComponent<Cannon>().ShootBulletType(bullet);
        }
    }
    /// <summary>
    /// Fires a volley of 5 of the given bullet through Cannon.ShootMultiple, with the same null
    /// guard as ShootCannon.
    /// </summary>
    public void ShootMultipleCannon(GameObject obj, string bullet) {
        if (obj != null) {
            obj.GetComponent<Cannon>().ShootMultiple(bullet, 5);
        }
    }
    public void UpdateAIFuntions () {
        // Rounds the time to tenths, casts to int, then divides by 10 as integers to get whole
        // seconds. For example, 2.03 s gives round(20.3) = 20 and 20 / 10 = 2, so the first money
        // generator goes up on the tick near 2 s.
        RealTime = ((int)(Mathf.Round(Time.timeSinceLevelLoad * 10))) / 10;
        if (!RageMode) {
            // The key "MoneyGenerator1" has no branch in PlaceObject, so this generator is placed
            // but not stored.
            if (RealTime == 2) {
                PlaceObject("MoneyGenerator1","MoneyGenerator",-11.76729f, -0.3193467f);
            }
            if (RealTime == 7) {
                PlaceObject("MoneyGenerator2","MoneyGenerator",17.94591f, -0.3193448f);
            }
            if (RealTime == 11) {
                PlaceObject("PowerPlant1", "powerplant", 9.805252f, -1.119347f);
            }
            if (RealTime == 27) {
                PlaceObject("ComTower1","ComTower",-21.4476f, 3.580653f);
            }
            if (RealTime == 34) {
                PlaceObject("Cannon1","Cannon",-70.4494f, -1.119347f);
            }
            if (RealTime == 38) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 39) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 41) {
                // The first five-shot volley, three seconds after Cannon1 appeared at second 34.
                ShootMultipleCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 53) {
                PlaceObject("PowerPlant2", "powerplant", 25.96492f, -1.119347f);
            }
            if (RealTime == 55) {
                ShootMultipleCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 58) {
                // "MoneyGenerator3" is also used at second 79. Each use spawns a separate
                // generator at a different offset, and neither one is stored.
                PlaceObject("MoneyGenerator3","MoneyGenerator",38.883f, -0.3193448f);
            }
            if (RealTime == 62) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 68) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 70) {
                PlaceObject("BattleLab1","BattleLab",-32.05919f, 3.680654f);
            }
            if (RealTime == 72) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 79) {
                PlaceObject("MoneyGenerator3","MoneyGenerator",-39.80888f, -0.3193467f);
            }
            if (RealTime == 87) {
                // The rebars use separate prefabs. HeavyRebarVert stands at y = 4.08, and
                // HeavyRebarHori sits above it at y = 13.72 with almost the same x offset.
                PlaceObject("Rebar1","HeavyRebarVert",-45.08975f, 4.080655f);
            }
            if (RealTime == 88) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 93) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 97) {
                PlaceObject("Rebar2","HeavyRebarHori",-45.08951f, 13.72071f);
            }
            if (RealTime == 107) {
                PlaceObject("PowerPlant3", "powerplant", 32.94479f, -1.119347f);
            }
            if (RealTime == 108) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 112) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 116) {
                PlaceObject("PowerPlant4", "powerplant", -63.96116f, -1.119347f);
            }
            if (RealTime == 127) {
                PlaceObject("Laser1","Laser",-44.82573f, 19.3812f);
            }
            if (RealTime == 139) {
                PlaceObject("PowerPlant5", "powerplant", 51.89868f, -1.119347f);
            }
            if (RealTime == 144) {
                PlaceObject("TallCannon1","TallCannon",45.46477f, 2.880653f);
            }

            // TallCannon1 was placed at second 144. Its fire begins with a basic volley and then
            // switches to long-range rounds, including a long-range volley at second 159.
            if (RealTime == 149) {
                ShootMultipleCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 150) {
                ShootCannon(TallCannon1,"BulletBasic");
            }
            if (RealTime == 157) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RealTime == 158) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RealTime == 159) {
                ShootMultipleCannon(TallCannon1,"LongRangeBullet");
            }
            if (RealTime == 161) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RealTime == 162) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            // Cannon1 shots in this schedule need the cannon from second 34 to still exist. If it
            // was destroyed, ShootCannon does nothing.
            if (RealTime == 170) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RealTime == 171) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            if (RealTime == 173) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            // Because the rage block follows in the same call, RageTime is already 1 when this
            // tick ends.
            if (RealTime == 175) {
                RageTime = 0;
                RageMode = true;
            }
        }

        if (RageMode) {
            // The increment comes before the checks, so after the reset at 45 the next call sees
            // 1. The rage loop repeats every 45 calls.
            RageTime++;
            if (RageTime == 2) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 5) {
                ShootCannon(Cannon1,"EMPBomb");
            }
            // Both cannons fire on the same tick, with a basic round from Cannon1 and a long-range
            // round from TallCannon1.
            if (RageTime == 6) {
                ShootCannon(Cannon1,"BulletBasic");
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 9) {
                ShootCannon(TallCannon1,"LongRangeBullet");
                ShootCannon(Cannon1,"BulletBasic");
            }
            // Ticks 10 to 13 give TallCannon1 four long-range shots in a row.
            if (RageTime == 10) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 11) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 12) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 13) {
                ShootCannon(TallCannon1,"LongRangeBullet");

            }
            if (RageTime == 14) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 15) {
                ShootCannon(Cannon1,"BulletBasic");
            }
            if (RageTime == 17) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 18) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 21) {
                ShootCannon(Cannon1,"BulletBasic");
                ShootCannon(TallCannon1,"BulletBasic");

            }
            if (RageTime == 24) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 28) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 38) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 40) {
                ShootCannon(Cannon1,"BulletBasic");
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            if (RageTime == 42) {
                ShootCannon(TallCannon1,"LongRangeBullet");
            }
            // At the end of each cycle, a cannon that is null or destroyed is rebuilt at the same
            // offset it had in the timed schedule, so the next cycle's shots have a cannon to fire
            // from.
            if (RageTime == 45) {
                if (!IsObjectAlive(Cannon1)) {
                    PlaceObject("Cannon1","Cannon",-70.4494f, -1.119347f);
                }
                if (!IsObjectAlive(TallCannon1)) {
                    PlaceObject("TallCannon1","TallCannon",45.46477f, 2.880653f);
                }
                RageTime = 0;
            }

        }

    }

    void Update() {
        // A destroyed tower reads as null here, and calling GetComponent on it would throw.
        if (AIMainTower != null) {
            MainTowerHealth = AIMainTower.GetComponent<Health>().TotalHealth;
            // Win is called on every frame while the tower exists with zero or negative health,
            // not only once.
            if (MainTowerHealth <= 0) {
                GameObject.Find("UI Root").GetComponent<PowerBars>().Win();
            }
        }
    }

    /// <summary>
    /// Returns false for a null or destroyed object, as IsObjectAlive does.
    /// </summary>
    public bool CheckIfObjectAlive(GameObject obj) {
        if (obj != null) {
            return true;
        }
        return false;
    }
}
