using UnityEngine;

//Attached to: UI Root of the battle scene

//The player's stock of each kind of ammo, by the names of the ammo prefabs
public class MyAmmo : MonoBehaviour {

	public int BasicBullet;
	public int LongRangeBullet;
	public int TriBomb;
	public int EMPBomb;
	public int SmallNuke;

	public int CheckAmmount(string name) {
		switch(name) {
			case "BulletBasic": return BasicBullet;
			case "LongRangeBullet": return LongRangeBullet;
			case "TriBomb": return TriBomb;
			case "EMPBomb": return EMPBomb;
			case "SmallNuke": return SmallNuke;
		}
		return 0;
	}

	public void AddAmmo(string name) {
		ChangeAmmo(name, 1);
	}

	public void RemoveAmmo(string name) {
		if(CheckAmmount(name) > 0) {
			ChangeAmmo(name, -1);
		}
	}

	void ChangeAmmo(string name, int amount) {
		switch(name) {
			case "BulletBasic": BasicBullet += amount; break;
			case "LongRangeBullet": LongRangeBullet += amount; break;
			case "TriBomb": TriBomb += amount; break;
			case "EMPBomb": EMPBomb += amount; break;
			case "SmallNuke": SmallNuke += amount; break;
		}
	}
}
