/*
 * Cycles a UI ammo selector through bullet types. Each switch changes the selector's sprite, its
 * localized label and the count it reads from the MyAmmo component on the UI Root object. Update
 * re-reads the current type's count every frame.
 */
using UnityEngine;

public class ChangeAmmo : MonoBehaviour {
	public Sprite BasicBullet;
	public Sprite LongRangeBullet;
	public Sprite TriBullet;
	public Sprite EMPBomb;
	public Sprite SmallNuke;
	public GameObject UIRoot;
	public UILabel BulletLabel;
	public UILabel BulletsAmount;
	public string BulletName;
	public string BulletLabelName;
	public int TotalTypes;
	public int CurrentType;
	public int CurrentAmountOfThisBullet;

	void Start () 
	{
		// This starts one step ahead of the basic bullet that is shown, so the first SwitchAmmo
		// call selects type 2.
		CurrentType = 2;
		BulletName = "BulletBasic";
		BulletsAmount.text = "0";
		UIRoot = GameObject.Find("UI Root");
		CurrentAmountOfThisBullet = UIRoot.GetComponent<MyAmmo>().CheckAmmount(BulletName);
	}

	void Update()
	{
		UpdateAmmoAmount(BulletName);
	}

	public void UpdateAmmoAmount(string name)
	{
		CurrentAmountOfThisBullet = UIRoot.GetComponent<MyAmmo>().CheckAmmount(name);
		BulletsAmount.text = ""+CurrentAmountOfThisBullet;
	}
	public void SwitchAmmo()
	{
		// CurrentType is incremented after each switch and wraps to 1 once it passes TotalTypes.
		// For example, with TotalTypes 5, the call after type 5 sees 6 and selects type 1.
		if(CurrentType > TotalTypes)
		{
			CurrentType = 1; 
		}
		else
		{
			CurrentType = CurrentType; 
		}
		
		if(CurrentType == 1)
		{
			gameObject.GetComponent<UI2DSprite>().sprite2D = BasicBullet;
			BulletName = "BulletBasic";
			BulletLabelName = Localization.Get("BasicBullet");

		}
		else if(CurrentType == 2)
		{
			gameObject.GetComponent<UI2DSprite>().sprite2D = LongRangeBullet;
			BulletName = "LongRangeBullet";
			BulletLabelName = Localization.Get("LongRangeBullet");
		}
		else if(CurrentType == 3)
		{
			gameObject.GetComponent<UI2DSprite>().sprite2D = TriBullet;
			BulletName = "TriBomb";
			BulletLabelName = Localization.Get("TriBullet");
		}
		else if(CurrentType == 4)
		{
			BulletName = "EMPBomb";
			BulletLabelName = Localization.Get("EMPbomb");
			gameObject.GetComponent<UI2DSprite>().sprite2D = EMPBomb;
		}
		else if(CurrentType == 5)
		{
			BulletName = "SmallNuke";
			BulletLabelName = Localization.Get("SmallNuke");
			gameObject.GetComponent<UI2DSprite>().sprite2D = SmallNuke;
		}
		
		// This reads the count under the new BulletName, so it must follow the branch that sets
		// that name.
		CurrentAmountOfThisBullet = UIRoot.GetComponent<MyAmmo>().CheckAmmount(BulletName);
		BulletsAmount.text = ""+CurrentAmountOfThisBullet;
		BulletLabel.text = BulletLabelName;
		CurrentType++;  
	}


}
