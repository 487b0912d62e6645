/*
 * Drives a player-controlled aircraft or missile. UI calls such as LiftUp, LaunchMissile, the
 * rotate calls and LockAircraft set flags, and Update turns those flags into velocity, rotation,
 * exhaust effects, fuel burn and camera follow. Fuel drops by 0.05 each frame while flying or
 * launched, and at zero both flags are cleared. For the owning player, UpdateFuel redraws a fuel
 * gauge and the altitude and speed labels, which LiftUp or LaunchMissile look up by name.
 */
using UnityEngine;

public class Flight : MonoBehaviour {
	public float Fuel;
	public float Speed;
	public float TurnSpeed;
	public GameObject UIRoot;
	public bool IsFlying;
	public GameObject BackFire;
	public GameObject SmokeObj;
	public bool IsRotateRight;
	public bool IsRotateLeft;
	public bool IsLiftUp;
	public bool IsLiftDown;
	public bool TrackCamera;
	public GameObject FlightFuelGuageHolder;
	public GameObject FlightFuelGuage;
	float TotalFuelWidth;
	public float MaxFuel;
	public UILabel Altitude;
	public UILabel SpeedLabel;
	public bool IsLaunched;
	public float MaxCamHeight;
	public bool AlreadyFlying;

	// Use this for initialization
	void Start () 
	{
		BackFire.gameObject.SetActive(false);
		SmokeObj.gameObject.SetActive(false);
		// The inspector's starting Fuel counts as a full tank, and every gauge percentage is
		// measured against it.
		MaxFuel = Fuel;
	}

	public void UpdateFuel()
	{
		if(GetComponent<Health>().IsOwner)
		{
		// For example, MaxFuel 100 and Fuel 20 give percent 80 and positive |80-100| = 20. That is
		// at most 25, so the gauge turns red and is drawn at 20% of TotalFuelWidth.
		float percent = (MaxFuel - Fuel) / MaxFuel *100;
		float positive = Mathf.Abs(percent - 100);
		if(positive <= 25)
		FlightFuelGuage.GetComponent<UI2DSprite>().color = Color.red;
		else
		FlightFuelGuage.GetComponent<UI2DSprite>().color = Color.green;
		
		// Each call takes the width from MasterGUI, replacing any width LaunchMissile read from
		// the missile gauge.
		TotalFuelWidth = GameObject.Find("UI Root").GetComponent<MasterGUI>().FuelGuageWidth;
		double realPos = positive * .01 * TotalFuelWidth;
		int realPosInt = (int)realPos;
		FlightFuelGuage.GetComponent<UI2DSprite>().width = realPosInt;
		
		Altitude.text = ""+(int)gameObject.transform.position.y;
		SpeedLabel.text = ""+(int)gameObject.GetComponent<Rigidbody>().velocity.magnitude;
		}
	}
	public void LiftUp()
	{
		IsFlying = true;
		if(GetComponent<Health>().IsOwner)
		{
			TrackCamera = true;
		}
		GameObject.Find("UI Root").GetComponent<MasterGUI>().ZoomAmount = 6;
		GameObject.Find("UI Root").GetComponent<MasterGUI>().ZoomFunction();
		FlightFuelGuageHolder = GameObject.Find("FlightFuelHolder");
		FlightFuelGuage = GameObject.Find("FuelGuage");
		// A single upward force is applied at take-off; forward velocity is applied only once
		// Update sets AlreadyFlying.
		GetComponent<Rigidbody>().AddForce(new Vector3(0,1500,0));
		Altitude = GameObject.Find("AirplaneAltitudeLabel").GetComponent<UILabel>();
		SpeedLabel = GameObject.Find("AirplaneSpeedLabel").GetComponent<UILabel>();
		UpdateFuel();
		// This caps how high the camera follows, because Update clamps the camera's y between 12.5
		// and this value.
		MaxCamHeight = 18f;
	}
	public void LaunchMissile()
	{
		IsLaunched = true;

		if(GetComponent<Health>().IsOwner)
		{
			TrackCamera = true;
			GameObject.Find("UI Root").GetComponent<MasterGUI>().ZoomAmount = 6;
			GameObject.Find("UI Root").GetComponent<MasterGUI>().ZoomFunction();
			FlightFuelGuageHolder = GameObject.Find("MissileFlightFuelHolder");
			FlightFuelGuage = GameObject.Find("MissileFuelGuage");
			TotalFuelWidth = FlightFuelGuage.GetComponent<UI2DSprite>().localSize.x;
			Altitude = GameObject.Find("MissileAltitudeLabel").GetComponent<UILabel>();
			SpeedLabel = GameObject.Find("MissileSpeedLabel").GetComponent<UILabel>();
			// With both bounds at 12.5, the camera's y stays fixed while it follows a missile.
			MaxCamHeight = 12.5f;
		}
	}
	public void LiftDown()
	{
		IsLiftDown = true;
	}
	public void RotateRight()
	{
		if(Fuel > 0)
		IsRotateRight = true;
	}
	public void RotateLeft()
	{
		if(Fuel > 0)
		IsRotateLeft = true;
	}
	public void StopRotate()
	{
		IsRotateLeft = false;
		IsRotateRight = false;
	}
	public void Fly()
	{
		IsFlying = true;
	}
	/// <summary>
	/// AlreadyFlying is cleared here, so the next flight gets forward velocity only after climbing
	/// back to height 30.
	/// </summary>
	public void LockAircraft()
	{
		IsFlying = false;
		IsLiftUp = false;
		TrackCamera = false;
		AlreadyFlying = false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	void Update()
	{
		// Both thrust modes stop when fuel runs out, and RotateLeft and RotateRight also refuse to
		// start at zero fuel.
		if(Fuel <= 0)
		{
			IsFlying = false;
			IsLaunched = false;
		}
		if(TrackCamera)
		{
			float clampDist = Mathf.Clamp(gameObject.transform.position.y, 12.5f, MaxCamHeight);
			// The camera matches the object's x at a clamped height and sits at z -10.
			GameObject.Find("Main Camera").transform.position = new Vector3 (gameObject.transform.position.x, clampDist, -10f);
		}
		if(IsFlying)
		{
			BackFire.gameObject.SetActive(true);
			SmokeObj.gameObject.SetActive(true);
			Fuel = Fuel - .05f;
			// Only objects with an Airplane component switch to forward flight. At height 30 or
			// above, they set AlreadyFlying and enable that component's menu every frame.
			if(gameObject.GetComponent<Airplane>()!= null)
			{
				if( gameObject.transform.position.y >= 30)
				{
					AlreadyFlying = true;
					gameObject.GetComponent<Airplane>().EnableMenu();
				}
			}
			if(AlreadyFlying)
			{
				GetComponent<Rigidbody>().velocity = transform.right * Speed; 
			}
			UpdateFuel();
		}
		else
		if(BackFire != null)
		{
			BackFire.gameObject.SetActive(false);
		}
		if(IsLaunched)
		{
			BackFire.gameObject.SetActive(true);
			SmokeObj.gameObject.SetActive(true);
			Fuel = Fuel - .05f;
			// The Missile2 clone is pushed along its local up axis, and other launched objects
			// along their negative local right axis.
			if(gameObject.name == "Missile2(Clone)")
			{
				GetComponent<Rigidbody>().velocity = transform.up * Speed;
			}
			else
			{
				GetComponent<Rigidbody>().velocity = -transform.right * Speed;
			}
			UpdateFuel();
		}
		else
		if(BackFire != null)
		{
			BackFire.gameObject.SetActive(false);
		}
		
		if(IsRotateLeft)
		{
			// The object turns at TurnSpeed degrees per second about a world z axis through its
			// own position; Time.deltaTime keeps this independent of frame rate.
			gameObject.transform.RotateAround(transform.position, Vector3.forward, (TurnSpeed * Time.deltaTime));
		}
		if(IsRotateRight)
		{
			gameObject.transform.RotateAround(transform.position, Vector3.back, (TurnSpeed * Time.deltaTime));
		}
	}


}
