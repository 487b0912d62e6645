/*
 * Scans every object tagged "UserObject" and records, per building type, whether the player owns
 * at least one, then clears IsLocked on the purchase and ammo icons whose prerequisite buildings
 * are owned. The flags are only ever set to true here, never reset, so an unlock granted by a
 * building stays after that building is destroyed. Icons are likewise only unlocked, never
 * relocked. Unlocks form tiers: each stage is keyed to a building that an earlier stage makes
 * buyable.
 */
using UnityEngine;

//This class controls when buildings are unlocked (They cannot be built before the correct building is created first. See ObjectPurchases and AmmoPurchase for TriBombIcon, Tall Cannon, etc)

public class UnlockObjects : MonoBehaviour {
	
	//BASIC FUNCTION: Find which buildings are owned by the player, then unlock buildings accordingly

	//Bool values that control if a building is built or not
	public bool AmountMoneyGen;
	/// <summary>
	/// Despite the "Amount" names, these are booleans meaning "at least one player-owned instance
	/// has been seen", not counts.
	/// </summary>
	public bool AmountPowerGen;
	public bool AmountCannon;
	public bool AmountComTower;
	public bool AmountBattleLab;
	public bool AmountLaunchPad;
	public bool AmountHealthRegen;
	public bool AmountAdvancedPower;
	public bool AmountAdvancedMoney;
	public bool AmountShieldGenerator;
	public bool AmountLaser;
	
	//Icons of buildings and ammo that get unlocked
	public GameObject ComTowerIcon;
	public GameObject BattleLabIcon;
	public GameObject LaunchPadIcon;
	public GameObject HealthRegen;
	public GameObject ShortRangeMissileIcon;
	public GameObject Missile2Icon;
	public GameObject AirplaneIcon;
	public GameObject JetPlaneIcon;
	public GameObject RebarHoriIcon;
	public GameObject RebarVertIcon;
	public GameObject BasicCannon;
	public GameObject AntiAirCannon;
	public GameObject LaserCannon;
	public GameObject TallCannonIcon;
	public GameObject BasicBUlletIcon;
	public GameObject LongRangeBulletIcon;

	public GameObject TriBombIcon;
	public GameObject EMPBombIcon;
	public GameObject SmallNukeIcon;
	public GameObject AdvancedMoneyGen;
	public GameObject AdvancedPowerGen;

	public GameObject HeavyRebarVert;
	public GameObject HeavyRebarHori;
	public GameObject ShieldGenerator;

	/// <summary>
	/// Each call rescans the whole scene, so it must run again after new buildings appear for the
	/// icons to catch up.
	/// </summary>
	public void UpdateLockedObjects(){
		
		//Go through every object that has the tag "UserObject"
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("UserObject")){
			
			//If it is a powerplant and is of user, mark it as built
			if(o.name == "powerplant(Clone)" && o.GetComponent<Health>().IsOwner == true){
				// The IsOwner check keeps buildings of the same prefab that the player does not
				// own from unlocking anything.
				AmountPowerGen = true;
			}
			else if(o.name == "MoneyGenerator(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountMoneyGen = true;
			}
			else if(o.name == "Cannon(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountCannon = true;
			}
			else if(o.name == "Laser(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountLaser = true;
			}
			else if(o.name == "ComTower(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountComTower = true;
			}
			else if(o.name == "BattleLab(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountBattleLab = true;
			}
			else if(o.name == "LaunchPad(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountLaunchPad = true;
			}
			else if(o.name == "HealthRegen(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountHealthRegen = true;
			}
			else if(o.name == "NukePowerGen(Clone)" && o.GetComponent<Health>().IsOwner == true){
				// NukePowerGen and HeavyMoneyGen instances set the advanced power and advanced
				// money flags.
				AmountAdvancedPower = true;
			}
			else if(o.name == "HeavyMoneyGen(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountAdvancedMoney = true;
			}
			else if(o.name == "ShieldBuilding(Clone)" && o.GetComponent<Health>().IsOwner == true){
				AmountShieldGenerator = true;
			}
		}
		//END FOREACH - o
		
		///////////////////
		//////ICONS////////
		///////////////////
		if(AmountPowerGen == true && AmountMoneyGen == true){
			// Both basic buildings are required. For example, a power plant alone leaves the basic
			// cannon and com tower locked until a money generator is also owned.
			BasicCannon.GetComponent<ObjectPurchases>().IsLocked = false;
			ComTowerIcon.GetComponent<ObjectPurchases>().IsLocked = false;
		}
		
		if(AmountComTower == true){
			RebarHoriIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			RebarVertIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			BattleLabIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			TallCannonIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			LongRangeBulletIcon.GetComponent<AmmoPurchase>().IsLocked = false;
		}
		
		if(AmountBattleLab == true){
			// The EMP bomb icon is unlocked by either a battle lab or a launch pad, whichever is
			// owned first.
			EMPBombIcon.GetComponent<AmmoPurchase>().IsLocked = false;
			HealthRegen.GetComponent<ObjectPurchases>().IsLocked = false;
			LaunchPadIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			TriBombIcon.GetComponent<AmmoPurchase>().IsLocked = false;
			LaserCannon.GetComponent<ObjectPurchases>().IsLocked = false;
			HeavyRebarVert.GetComponent<ObjectPurchases>().IsLocked = false;
			HeavyRebarHori.GetComponent<ObjectPurchases>().IsLocked = false;
			AdvancedMoneyGen.GetComponent<ObjectPurchases>().IsLocked = false;
			AdvancedPowerGen.GetComponent<ObjectPurchases>().IsLocked = false;
		}
		
		if(AmountHealthRegen == true){
			SmallNukeIcon.GetComponent<AmmoPurchase>().IsLocked = false;
		}
		
		if(AmountLaunchPad == true){
			ShortRangeMissileIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			Missile2Icon.GetComponent<ObjectPurchases>().IsLocked = false;
			AirplaneIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			JetPlaneIcon.GetComponent<ObjectPurchases>().IsLocked = false;
			AntiAirCannon.GetComponent<ObjectPurchases>().IsLocked = false;
			EMPBombIcon.GetComponent<AmmoPurchase>().IsLocked = false;
		}
		
		// The shield generator needs an owned advanced power plant and an assigned
		// AdvancedPowerGen icon reference.
		if(AmountAdvancedPower == true && AdvancedPowerGen != null){
			ShieldGenerator.GetComponent<ObjectPurchases>().IsLocked = false;
		}
	}
	
}
