// The prefabs that the game's scripts load by name, built from the components and inspector values
// that the scripts read. Art is blank: a sprite renderer with no sprite.
using System.Collections.Generic;
using UnityEngine;
using static Build;

static class Prefabs
{
	// Width and height of each building's box; it stands on its centre.
	public static readonly Dictionary<string, (float w, float h)> Size = new Dictionary<string, (float, float)>
	{
		// Building reads this table for its colliders and Scenes.Buy for its placement offsets.
		// Every name built through Building or bought from a menu needs an entry here, or the
		// lookup throws.
		["maintower"] = (8, 12), ["powerplant"] = (6, 4), ["NukePowerGen"] = (6, 5), ["MoneyGenerator"] = (5, 3),
		["HeavyMoneyGen"] = (6, 4), ["ComTower"] = (3, 8), ["BattleLab"] = (6, 5), ["HealthRegen"] = (4, 4),
		["LaunchPad"] = (8, 1), ["Cannon"] = (4, 3), ["TallCannon"] = (4, 6), ["Laser"] = (3, 4), ["AntiAirCannon"] = (4, 3),
		["ShieldBuilding"] = (5, 5), ["RebarHori"] = (10, 1), ["RebarVert"] = (1, 8), ["HeavyRebarHori"] = (12, 1.5f),
		["HeavyRebarVert"] = (1.5f, 10), ["Missile"] = (1, 4), ["Missile2"] = (1, 4), ["AirPlane"] = (4, 1.5f), ["Jet"] = (5, 1.5f),
	};

	public static void Register()
	{
		// Building's numbers are health, then the power used. A power of 0 adds no Power
		// component, as for the powerplant and the rebars.
		Engine.RegisterPrefab("maintower", () => Building("maintower", 100));
		Engine.RegisterPrefab("powerplant", () => Building("powerplant", 60, 0, go => go.With<PowerGen>(p => p.PowerCreated = 30)));
		Engine.RegisterPrefab("NukePowerGen", () => Building("NukePowerGen", 90, 0, go => go.With<PowerGen>(p => p.PowerCreated = 60)));
		Engine.RegisterPrefab("MoneyGenerator", () => Building("MoneyGenerator", 50, 10, go => go.With<MoneyGen>()));
		Engine.RegisterPrefab("HeavyMoneyGen", () => Building("HeavyMoneyGen", 80, 30, go => go.With<MoneyGen>(m => m.MoneyCreated = 15)));
		Engine.RegisterPrefab("ComTower", () => Building("ComTower", 60, 15, go => Obj("Dish", go, 0, 4).With<Rotate>(r => { r.axis = Vector3.up; r.rate = 90; })));
		Engine.RegisterPrefab("BattleLab", () => Building("BattleLab", 80, 20));
		Engine.RegisterPrefab("HealthRegen", () => Building("HealthRegen", 60, 20));
		Engine.RegisterPrefab("LaunchPad", () => Building("LaunchPad", 60, 10));
		Engine.RegisterPrefab("Cannon", () => Building("Cannon", 60, 10, go => CannonParts(go, 2.5f)));
		Engine.RegisterPrefab("TallCannon", () => Building("TallCannon", 80, 15, go => CannonParts(go, 4f)));
		Engine.RegisterPrefab("Laser", () => Building("Laser", 60, 30, go => go.With<Laser>()));
		Engine.RegisterPrefab("AntiAirCannon", () => Building("AntiAirCannon", 60, 20, go =>
		{
			// The barrel is a child of the pivot, so turning RotatePoint turns the barrel with it;
			// CannonParts instead makes both of them children of the building.
			GameObject pivot = Obj("RotatePoint", go, 0, 2.5f);
			go.With<AntiAirCannon>(a => { a.RotatePoint = pivot; a.CannonBarrel = Obj("Barrel", pivot); });
		}));
		Engine.RegisterPrefab("ShieldBuilding", () => Building("ShieldBuilding", 100, 40, go =>
		{
			go.With<ShieldGen>();
			GameObject shield = Obj("Shield", go);
			shield.With<ParticleSystem>();
			// The shield is a 3D trigger sphere of radius 8 around the building. The turret sits
			// 3.5 above the centre and is its own RotatePoint.
			shield.With<SphereCollider>(s => { s.isTrigger = true; s.radius = 8; });
			shield.With<ShieldGenCollider>();
			GameObject turret = Obj("Turret", go, 0, 3.5f);
			turret.With<AutoTurret>(t => { t.RotatePoint = turret; t.CannonBarrel = Obj("Barrel", turret, 0, 0.5f); });
		}));
		foreach (string rebar in new[] { "RebarHori", "RebarVert", "HeavyRebarHori", "HeavyRebarVert" })
		{
			bool heavy = rebar.StartsWith("Heavy"), vertical = rebar.EndsWith("Vert");
			// Each pass of foreach has its own rebar variable, so every factory keeps its own
			// name, weight and direction. Rebars pass false for body, so they get a weightless
			// Rigidbody2D instead of a kinematic Rigidbody; vertical ones also get DestroyRotate.
			Engine.RegisterPrefab(rebar, () => Building(rebar, heavy ? 80 : 50, 0, go =>
			{
				go.With<Rigidbody2D>(r => r.gravityScale = 0);
				go.With<Rebar>();
				if (vertical) go.With<DestroyRotate>(d => d.MaxAngle = 0.5f);
			}, false));
		}
		// The two missiles differ only in their starting tilt about z: -120 or -30 degrees.
		Engine.RegisterPrefab("Missile", () => MissilePrefab("Missile", -120));
		Engine.RegisterPrefab("Missile2", () => MissilePrefab("Missile2", -30));
		Engine.RegisterPrefab("AirPlane", () => Aircraft("AirPlane", 20));
		Engine.RegisterPrefab("Jet", () => Aircraft("Jet", 35));

		// The number is the damage each shell's Bullet does.
		Engine.RegisterPrefab("BulletBasic", () => Shell("BulletBasic", 10));
		Engine.RegisterPrefab("EMPBomb", () => Shell("EMPBomb", 5));
		Engine.RegisterPrefab("SmallNuke", () => Shell("SmallNuke", 60));
		Engine.RegisterPrefab("LongRangeBullet", () =>
		{
			GameObject go = Shell("LongRangeBullet", 15);
			go.With<Rigidbody2D>();
			go.With<AutoBullet>();
			return go;
		});
		Engine.RegisterPrefab("TriBomb", () =>
		{
			GameObject go = Shell("TriBomb", 8, false);
			go.With<CircleCollider2D>(c => c.radius = 0.4f);
			// Resources.Load runs inside the factory, when a TriBomb is built, not while Register
			// runs. With box set to false, its only collider is this 2D circle.
			go.With<StickyBomb>(s => s.StickyExplosion = (GameObject)Resources.Load("StickyExplosion"));
			return go;
		});
		Engine.RegisterPrefab("FlakBullet", () =>
		{
			// Flak is built without Shell, so it has no Bullet component, and its Rigidbody
			// ignores gravity.
			GameObject go = Obj("FlakBullet");
			go.With<SpriteRenderer>();
			go.With<Rigidbody>(r => r.useGravity = false);
			go.With<BoxCollider>(b => b.size = new Vector3(0.4f, 0.4f, 0.4f));
			go.With<FlakBullet>(f => f.DoAbleDamage = 8);
			go.With<AirBullet>();
			return go;
		});

		foreach (string effect in new[] { "BasicExplosion", "MediumExplosion", "FlakExplosion", "StickyExplosion", "Smoke" })
			Engine.RegisterPrefab(effect, () => Effect(effect));
		Engine.RegisterPrefab("EMPstatic", () =>
		{
			GameObject go = Obj("EMPstatic");
			go.With<SpriteRenderer>();
			go.With<Light>();
			go.With<LightFlicker>();
			return go;
		});
		// UI with a null parent still sets layer 5, the UI layer.
		Engine.RegisterPrefab("HUDText", () => UI("HUDText", null).With<HUDText>().gameObject);
		Engine.RegisterPrefab("ResearchBlock", () =>
		{
			GameObject go = UI("ResearchBlock", null);
			foreach (string part in new[] { "Title", "Text", "Price", "Level" }) Label(part, go);
			UI("LevelBar", go).With<UI2DSprite>();
			go.With<BoxCollider>();
			go.With<UIButton>();
			go.With<ResearchBlock>();
			return go;
		});
		Engine.RegisterPrefab("UserBlock", () =>
		{
			GameObject go = Button("UserBlock", null);
			go.With<UserBlock>(u => u.UsernameLabel = Label("Username", go));
			return go;
		});
	}

	/// <summary>
	/// Components are added in a fixed order and parts runs last, so parts can read or change what
	/// is already there. MissilePrefab and Aircraft fetch the Rigidbody and make it dynamic; that
	/// needs body left true, because with false GetComponent finds none. A name missing from Size
	/// throws before anything is made.
	/// </summary>
	static GameObject Building(string name, int health, int power = 0, System.Action<GameObject> parts = null, bool body = true)
	{
		(float w, float h) = Size[name];
		GameObject go = Obj(name);
		go.With<SpriteRenderer>();
		go.With<BoxCollider>(b => b.size = new Vector3(w, h, 1));
		go.With<BoxCollider2D>(b => b.size = new Vector2(w, h));
		if (body) go.With<Rigidbody>(r => r.isKinematic = true);
		go.With<PhotonView>();
		go.With<Health>(x => x.TotalHealth = health);
		// Resources.Load is called once for every building made.
		go.With<HudTextRender>(x => x.prefab = (GameObject)Resources.Load("HUDText"));
		if (power > 0) go.With<Power>(p => p.PowerUsed = power);
		parts?.Invoke(go);
		return go;
	}

	static void CannonParts(GameObject go, float barrelHeight)
	{
		go.With<Cannon>(c =>
		{
			c.RotatePoint = Obj("RotatePoint", go, 0, barrelHeight);
			// RotatePoint and Barrel are siblings at the same height: 2.5 for Cannon and 4 for
			// TallCannon.
			c.CannonBarrel = Obj("Barrel", go, 0, barrelHeight);
			c.ShootVelocityBullet = 60;
			c.ShootVelocityLongRange = 75;
		});
	}

	static GameObject MissilePrefab(string name, float angle) => Building(name, 20, 10, go =>
	{
		go.transform.localRotation = Quaternion.Euler(0, 0, angle);
		go.GetComponent<Rigidbody>().isKinematic = false;
		go.With<Flight>(f => { f.Fuel = 60; f.Speed = 30; f.TurnSpeed = 60; f.BackFire = Obj("BackFire", go); f.SmokeObj = Obj("Smoke", go); });
		go.With<Missile>();
	});

	static GameObject Aircraft(string name, float speed) => Building(name, 40, 10, go =>
	{
		go.GetComponent<Rigidbody>().isKinematic = false;
		go.With<Flight>(f => { f.Fuel = 100; f.Speed = speed; f.TurnSpeed = 45; f.BackFire = Obj("BackFire", go); f.SmokeObj = Obj("Smoke", go); });
		// The bomb drop point is a child placed 2 below the plane's centre.
		go.With<Airplane>(a => { a.Damage = 30; a.MaxLandingDistance = 40; a.DropLocation = Obj("DropLocation", go, 0, -2).transform; });
	});

	/// <summary>
	/// A shell gets a Rigidbody with default settings, so gravity acts on it, and a 0.6 cube
	/// collider unless box is false. Its postSmoke is the registered Smoke effect.
	/// </summary>
	static GameObject Shell(string name, int damage, bool box = true)
	{
		GameObject go = Obj(name);
		go.With<SpriteRenderer>();
		go.With<Rigidbody>();
		if (box) go.With<BoxCollider>(b => b.size = new Vector3(0.6f, 0.6f, 0.6f));
		go.With<Bullet>(b => { b.DoAbleDamage = damage; b.postSmoke = (GameObject)Resources.Load("Smoke"); });
		return go;
	}

	// An effect fades out, with its two parts, and then removes itself.
	static GameObject Effect(string name)
	{
		GameObject go = Obj(name);
		// Fade gives an object a UIWidget and a TweenAlpha running from 1 to 0. Only the root's
		// tween calls DestroyThis when it finishes, so removal follows the root's fade alone.
		TweenAlpha Fade(GameObject o)
		{
			o.With<UIWidget>();
			return o.With<TweenAlpha>(t => { t.from = 1; t.to = 0; });
		}
		AutoDestroy auto = go.With<AutoDestroy>();
		auto.MyAlpha = Fade(go);
		auto.ChildAlpha = Fade(Obj("Flash", go));
		auto.ChildAlpha2 = Fade(Obj("Cloud", go));
		auto.MyAlpha.onFinished.Add(new EventDelegate(auto, "DestroyThis"));
		return go;
	}
}
