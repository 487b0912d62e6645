/*
 * Each test plays the battle scene through its own Session, disposed by using: it starts a level
 * (or logs in and taps through menus), scripts input as "click", "drag", "press"/"release",
 * "pinch", "call" and "wait" steps, and checks the result through the scene printed as lines, UI
 * labels, PlayerPrefs and live components. Session.Mine and Session.Enemy give the Health of an
 * object on the player's or the enemy's side, and many asserts lean on exact waits, so timings and
 * positions here are tuned together. Money and power are often set straight through PlayerPrefs or
 * the power bars to isolate one rule.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The battle scene: intro, the AIs, building, ammo, cannons, aircraft, missiles, air defence,
// power and money, winning and losing, the tutorial.
public class BattleTests
{
	/// <summary>
	/// A property, not a cached value, so each read after a "wait" sees where the camera has moved
	/// since.
	/// </summary>
	static Vector3 Camera => UnityEngine.Camera.main.transform.position;
	static PowerBars Bars => Session.Get<PowerBars>("UI Root");

	// Airplane.OnMouseDown updates a fuel gauge that only lift-up finds, and throws.
	internal static void ForgetFirstTapError() => Engine.Errors.RemoveAll(e => e.Contains("in Airplane.OnMouseDown"));

	// Power plants, money generator, com tower, battle lab and launch pad: what aircraft and missiles need.
	static void Base(Session s) =>
		s.Build(2000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("PowerPlantIcon", 150), ("ComTowerIcon", -350), ("BattleLabIcon", 250), ("LaunchPadIcon", -450));

	// Level 1 with that base and an airplane on the launch pad.
	static Session PlaneOnThePad()
	{
		var s = new Session();
		s.StartLevel(1);
		Base(s);
		s.Place("AirplaneIcon", -450);
		return s;
	}

	/// <summary>
	/// After one second of the intro the camera is between the towers, at x 150 to 310, and locked;
	/// 2.5 seconds later it is back at x 30 with control restored, so a drag of -100 moves it 10 to
	/// the right, to x 40.
	/// </summary>
	[Fact]
	public void IntroTweensFromTheEnemyTowerThenGivesBackControl()
	{
		using var s = new Session();
		s.Login("ann");
		s.Do("click PlayButton", "wait 0.1", "click Level1", "wait 1");
		Assert.InRange(Camera.x, 150, 310);
		Assert.False(Session.Get<Movements>("Main Camera").CanMove);
		s.Do("wait 2.5");
		Assert.Equal(new Vector3(30, 4, -10), Camera);
		Assert.Equal("Level 1", s.Label("LevelLabel"));
		s.Do("drag -100", "pinch -300");
		Assert.Equal(40, Camera.x, 1);
		Assert.Equal(70, UnityEngine.Camera.main.orthographicSize, 1);
	}

	/// <summary>
	/// The camera sits 10 units in front of the tower on z; moving the tower to x 300 moves the
	/// camera with it on the next frame, which shows focus keeps following rather than jumping
	/// once.
	/// </summary>
	[Fact]
	public void CameraFocusesOnAnObjectAndFollowsIt()
	{
		using var s = new Session();
		s.StartLevel(1);
		Transform tower = Session.Enemy("maintower(Clone)").transform;
		Session.Get<CameraPinchZoom>("Main Camera").FocusOnObject(tower.gameObject);
		Assert.Equal(new Vector3(310, 6, -10), Camera);
		tower.position = new Vector3(300, 6, 0);
		s.Do("wait 0.1");
		Assert.Equal(new Vector3(300, 6, -10), Camera);
	}

	/// <summary>
	/// Each row gives a level's AI enough seconds to put at least four enemy objects in the scene
	/// and to hurt the player's capital, which starts at 100 health.
	/// </summary>
	[Theory]
	[InlineData(1, 30)]
	[InlineData(2, 90)]
	[InlineData(3, 60)]
	[InlineData(4, 90)]
	[InlineData(5, 60)]
	public void AiBuildsAndFiresOnItsTimetable(int level, int seconds)
	{
		using var s = new Session();
		s.StartLevel(level);
		Assert.NotNull(GameObject.Find("UI Root").GetComponent("AI" + level));
		s.Do("wait " + seconds);
		Assert.True(s.Lines("object ").Count(l => l.Contains(" enemy ")) >= 4);
		Assert.True(Session.Mine("maintower").TotalHealth < 100);
	}

	/// <summary>
	/// The capital is given huge health so the level is not lost. Rage is still off at 137 seconds
	/// and on by 140; 48 seconds later RageTime has dropped back into 1 to 5, meaning a new cycle
	/// began, and rage fire has cost the capital health.
	/// </summary>
	[Fact]
	public void Ai1RagesAfterItsTimetableAndRepeatsTheCycle()
	{
		using var s = new Session();
		s.StartLevel(1);
		Session.Mine("maintower").TotalHealth = 100000;
		AI1 ai = Session.Get<AI1>("UI Root");
		s.Do("wait 137");
		Assert.False(ai.RageMode);
		s.Do("wait 3");
		Assert.True(ai.RageMode);
		int before = Session.Mine("maintower").TotalHealth;
		s.Do("wait 48");
		Assert.InRange(ai.RageTime, 1, 5);
		Assert.True(Session.Mine("maintower").TotalHealth < before);
	}

	/// <summary>
	/// The money generator costs 25 of the starting 100 money and 10 of the starting 50 power,
	/// leaving 75 and 40, and a cannon unlocks only once a power plant stands too.
	/// </summary>
	[Fact]
	public void BuildingStandsChargesAndUnlocks()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Do("click MoneyGenIcon", "wait 0.1");
		Assert.NotNull(s.Label("CannotPlaceHere"));
		s.Do("drag -150", "wait 0.1");
		Assert.Equal("25", s.Label("CostMoneyLabel"));
		s.Do("click ConfirmObjectButton", "wait 0.1");
		Assert.Contains("object MoneyGenerator(Clone) (45.0, 1.5) mine health 50", s.Look());
		Assert.Equal("75", s.Label("MyMoneyLabel"));
		Assert.Equal(40, Bars.CurrentPower);
		Assert.Contains("button BasicCannon (locked)", s.Look());
		s.Place("PowerPlantIcon", -250);
		Assert.Contains("button BasicCannon\n", s.Look());
		Assert.Equal(2, Session.Get<MasterGUI>("UI Root").TotalObjectsBuilt);

		// an ammo tap ends a placement under way
		s.Do("click MoneyGenIcon", "drag -350", "click BasicBUlletIcon", "click ConfirmObjectButton", "wait 0.1");
		Assert.Equal(2, Session.Get<MasterGUI>("UI Root").TotalObjectsBuilt);
	}

	/// <summary>
	/// Each row breaks one condition while the rest hold: a spot 800 to the left, 10 money against
	/// the generator's cost of 25, 5 power, and a com tower with nothing else built. In every case
	/// the confirm button is gone and only the two capitals remain as objects.
	/// </summary>
	[Theory]
	[InlineData("MoneyGenIcon", -800, 100, 50)]
	[InlineData("MoneyGenIcon", -150, 10, 50)]
	[InlineData("MoneyGenIcon", -150, 100, 5)]
	[InlineData("ComTowerIcon", -150, 100, 50)]
	public void PlacementIsRefused(string icon, int drag, int money, int power)
	{
		using var s = new Session();
		s.StartLevel(1);
		PlayerPrefs.SetInt("Money", money);
		Bars.CurrentPower = power;
		s.Do("click " + icon, "drag " + drag, "wait 0.1", "click ConfirmObjectButton", "wait 0.1");
		Assert.DoesNotContain("button ConfirmObjectButton", s.Look());
		Assert.Equal(2, s.Lines("object ").Length);
	}

	/// <summary>
	/// A cannon alone cannot stand on a rebar at -600. Sorted by height, the lower vertical rebar
	/// keeps x 90, the two placed at -650 and -653 both line up at 95.3, every vertical rebar
	/// reports Hit, and the cannon ends on top at (88, 10.5).
	/// </summary>
	[Fact]
	public void RebarRulesAndSnapping()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("ComTowerIcon", -350), ("RebarVertIcon", -600));
		s.Do("click BasicCannon", "drag -600", "wait 0.1");
		Assert.NotNull(s.Label("CannotPlaceHere"));
		s.Do("click CancelPlacement", "drag 600");
		s.Place("RebarHoriIcon", -620);
		s.Place("RebarVertIcon", -650);
		s.Place("RebarVertIcon", -653);
		s.Place("BasicCannon", -580);
		Rebar[] verts = Object.FindObjectsOfType<Rebar>().Where(r => r.name == "RebarVert(Clone)").OrderBy(r => r.transform.position.y).ToArray();
		// on a settled piece a rebar stays where it was put; an unsettled pair lines up
		Assert.Equal(new Vector3(90.5f, 8.5f, 0), Session.Mine("RebarHori(Clone)").transform.position);
		Assert.Equal(new[] { 90, 95.3, 95.3 }, verts.Select(r => System.Math.Round(r.transform.position.x, 1)));
		Assert.All(verts, r => Assert.True(r.Hit));
		Assert.Equal(new Vector3(88, 10.5f, 0), Session.Mine("Cannon(Clone)").transform.position);
	}

	/// <summary>
	/// Each placement is followed by the full list of locked buttons, in scene order, so adding,
	/// renaming or reordering a button breaks these exact strings.
	/// </summary>
	[Fact]
	public void EachBuildingUnlocksTheNext()
	{
		using var s = new Session();
		s.StartLevel(1);
		PlayerPrefs.SetInt("Money", 5000);
		// Takes the second word of each "button" line that ends in "(locked)", so the result is
		// the locked buttons' names joined by spaces.
		string Locked() => string.Join(" ", s.Lines("button ").Where(l => l.EndsWith("(locked)")).Select(l => l.Split(' ')[1]));
		s.Place("MoneyGenIcon", -150);
		s.Place("PowerPlantIcon", -250);
		Assert.Equal("BattleLabIcon LaunchPadIcon HealthRegen RebarHoriIcon RebarVertIcon HeavyRebarHori HeavyRebarVert AdvancedMoneyGen AdvancedPowerGen ShieldGenerator TallCannonIcon LaserCannon AntiAirCannon ShortRangeMissileIcon Missile2Icon AirplaneIcon JetPlaneIcon LongRangeBulletIcon TriBombIcon EMPBombIcon SmallNukeIcon", Locked());
		s.Place("ComTowerIcon", -350);
		Assert.Equal("LaunchPadIcon HealthRegen HeavyRebarHori HeavyRebarVert AdvancedMoneyGen AdvancedPowerGen ShieldGenerator LaserCannon AntiAirCannon ShortRangeMissileIcon Missile2Icon AirplaneIcon JetPlaneIcon TriBombIcon EMPBombIcon SmallNukeIcon", Locked());
		s.Place("BattleLabIcon", 250);
		Assert.Equal("ShieldGenerator AntiAirCannon ShortRangeMissileIcon Missile2Icon AirplaneIcon JetPlaneIcon SmallNukeIcon", Locked());
		s.Place("HealthRegen", 350);
		s.Place("LaunchPadIcon", -450);
		Assert.Equal("ShieldGenerator", Locked());
		s.Place("AdvancedPowerGen", 550);
		Assert.Equal("", Locked());
	}

	/// <summary>
	/// A basic bullet costs 2, so one bought from 100 leaves 98; the long-range tap buys nothing,
	/// since that ammo is still locked at the start. Five taps on SelectedAmmo run through the
	/// whole ammo cycle and come back to the basic bullet.
	/// </summary>
	[Fact]
	public void BuyAndSwitchAmmo()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Do("click BasicBUlletIcon", "click LongRangeBulletIcon", "wait 0.1");
		Assert.Equal("1", s.Label("BasicBUlletIcon/AmountLabel"));
		Assert.Equal("0", s.Label("LongRangeBulletIcon/AmountLabel"));
		Assert.Equal("98", s.Label("MyMoneyLabel"));
		// the first tap moves on from the basic bullet; after the last type it comes back
		s.Do("click SelectedAmmo", "wait 0.1");
		Assert.Equal(new[] { "Long Range Bullet", "0" }, new[] { s.Label("SelectedAmmo/BulletLabel"), s.Label("SelectedAmmo/BulletsAmount") });
		s.Do("click SelectedAmmo", "click SelectedAmmo", "click SelectedAmmo", "click SelectedAmmo", "wait 0.1");
		Assert.Equal(new[] { "Basic Bullet", "1" }, new[] { s.Label("SelectedAmmo/BulletLabel"), s.Label("SelectedAmmo/BulletsAmount") });

		// each tap reads the money the last one left
		PlayerPrefs.SetInt("Money", 5);
		// From 5 money the taps leave 3 and then 1; the third tap, with 1 against a price of 2,
		// buys nothing, so the count goes from 1 to 3 only and the cost label turns red.
		s.Do("wait 0.1", "click BasicBUlletIcon", "click BasicBUlletIcon", "click BasicBUlletIcon");
		Assert.Equal("3", s.Label("BasicBUlletIcon/AmountLabel"));
		Assert.Equal("1", s.Label("MyMoneyLabel"));
		Assert.Equal(Color.red, Session.Get<UILabel>("CostMoneyLabel").color);
	}

	[Fact]
	public void CannonTurnsFiresAndHits()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("BasicCannon", -350));
		// Turning right for 1.72 seconds sets the barrel so that the one bullet bought hits the
		// enemy capital, which a basic bullet takes from 100 to 90.
		s.Do("wait 12", "click BasicBUlletIcon", "click Cannon(Clone)", "press CannonRight", "wait 1.72", "release CannonRight", "click FireButton");
		Assert.Equal("0", s.Label("SelectedAmmo/BulletsAmount"));
		Assert.Equal(1, Session.Get<MasterGUI>("UI Root").BulletsShot);
		s.Do("wait 10");
		Assert.Equal(90, Session.Enemy("maintower(Clone)").TotalHealth);

		// with no stock left nothing is fired; turning stops at the barrel's limit
		s.Do("click FireButton", "press CannonRight", "wait 3");
		Assert.Equal(1, Session.Get<MasterGUI>("UI Root").BulletsShot);
		Assert.Equal(100, Session.Mine("Cannon(Clone)").GetComponent<Cannon>().BarrelAngle);
		Assert.False(Session.Mine("Cannon(Clone)").GetComponent<Cannon>().IsMovingRight);
	}

	[Fact]
	public void EmpBombPausesAPowerPlant()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("ComTowerIcon", -350), ("BattleLabIcon", 250), ("BasicCannon", -680));
		s.Do("wait 12", "click EMPBombIcon", "click SelectedAmmo", "click SelectedAmmo", "click SelectedAmmo");
		Assert.Equal("EMP Bomb", s.Label("SelectedAmmo/BulletLabel"));
		int power = Bars.CurrentPower;
		// The aim here, 0.44 seconds right from the cannon at -680, sends the EMP bomb onto the
		// enemy's power plant. The static light it leaves flickers between 1.5 and 1.85 and is
		// gone within 20 seconds.
		s.Do("click Cannon(Clone)", "press CannonRight", "wait 0.44", "release CannonRight", "click FireButton", "wait 14");
		Assert.Contains("text over powerplant(Clone): /?&!@{0#/", s.Look());
		Light spark = Session.Enemy("powerplant(Clone)").transform.Find("EMPstatic(Clone)").GetComponent<Light>();
		float flicker = spark.intensity;
		s.Do("wait 0.1");
		Assert.InRange(spark.intensity, 1.5f, 1.85f);
		Assert.NotEqual(flicker, spark.intensity);
		// the enemy's plant: my power bar stays
		Assert.Equal(power, Bars.CurrentPower);
		s.Do("wait 20");
		Assert.True(spark == null);
		Assert.Equal(power, Bars.CurrentPower);
	}

	/// <summary>
	/// The capital is given huge health so the level lasts until the AI's homing shell appears at
	/// 176 seconds; 4.1 seconds later the shell's target is an object the player owns.
	/// </summary>
	[Fact]
	public void AiHomingShellsAimAtMyCannons()
	{
		using var s = new Session();
		s.StartLevel(2);
		Session.Mine("maintower").TotalHealth = 100000;
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("BasicCannon", -350));
		s.Do("wait 176");
		AutoBullet shell = Object.FindObjectsOfType<AutoBullet>().Single(a => a.GetComponent<Bullet>().IsAI);
		s.Do("wait 4.1");
		Assert.True(shell.HittingObject.GetComponent<Health>().IsOwner);
	}

	// with no cannon of mine in range the shell flies on unsteered and comes down
	[Fact]
	public void AiHomingShellWithNoTargetComesDown()
	{
		using var s = new Session();
		s.StartLevel(2);
		Session.Mine("maintower").TotalHealth = 100000;
		s.Do("wait 176");
		AutoBullet shell = Object.FindObjectsOfType<AutoBullet>().Single();
		s.Do("wait 10");
		Assert.True(shell == null);
	}

	/// <summary>
	/// Before lift-off the plane's fire button is disabled. A lift counts as one aircraft shot and
	/// takes it to a height of 30 or more within 1.5 seconds, firing uses the one bullet bought,
	/// and after landing the plane rests at (75, 1.75) with zero velocity and no lift button shown.
	/// </summary>
	[Fact]
	public void AircraftLiftsFliesBombsAndLands()
	{
		using var s = PlaneOnThePad();
		s.Do("click BasicBUlletIcon", "click AirPlane(Clone)");
		ForgetFirstTapError();
		Assert.Contains("button AirplaneFireButton (disabled)", s.Look());

		s.Do("click AirLiftUp", "wait 1.5");
		Airplane plane = Session.Mine("AirPlane(Clone)").GetComponent<Airplane>();
		Assert.True(plane.transform.position.y >= 30);
		Assert.Contains("button AirplaneFireButton\n", s.Look());
		Assert.Equal(1, Session.Get<MasterGUI>("UI Root").AircraftsShot);
		s.Do("click AirplaneFireButton", "wait 0.1");
		Assert.Equal("0", s.Label("SelectedAmmo/BulletsAmount"));
		Assert.Single(Object.FindObjectsOfType<Bullet>());

		s.Do("press AirRotRight", "wait 1", "release AirRotRight", "wait 0.2", "click AirLiftDown", "wait 1.5");
		Assert.Equal(new Vector3(75, 1.75f, 0), plane.transform.position);
		Assert.Equal(Vector3.zero, plane.GetComponent<Rigidbody>().velocity);
		Assert.DoesNotContain("button AirLiftUp", s.Look());
	}

	/// <summary>
	/// Turning the plane right for two seconds sends it into the enemy capital, which the crash
	/// takes from 100 to 70.
	/// </summary>
	[Fact]
	public void AircraftCrashDamages()
	{
		using var s = PlaneOnThePad();
		s.Do("wait 12", "click AirPlane(Clone)", "click AirLiftUp", "wait 12", "press AirRotRight", "wait 2", "release AirRotRight", "wait 3");
		ForgetFirstTapError();
		Assert.Null(GameObject.Find("AirPlane(Clone)"));
		Assert.Equal(70, Session.Enemy("maintower(Clone)").TotalHealth);
	}

	/// <summary>
	/// 45 seconds in the air uses up the plane's fuel, and it is destroyed on coming down.
	/// </summary>
	[Fact]
	public void AircraftOutOfFuelComesDown()
	{
		using var s = PlaneOnThePad();
		s.Do("click AirPlane(Clone)", "click AirLiftUp", "wait 45");
		ForgetFirstTapError();
		Assert.Null(GameObject.Find("AirPlane(Clone)"));
	}

	/// <summary>
	/// A tap launches the missile, counts one missile shot and moves the camera onto it, and fuel
	/// drops below 60 within a second. Turning right for 1.16 seconds brings it down on the enemy
	/// capital, which it takes from 100 to 60.
	/// </summary>
	[Fact]
	public void MissileLaunchesFliesAndHits()
	{
		using var s = new Session();
		s.StartLevel(1);
		Base(s);
		s.Place("ShortRangeMissileIcon", -450);
		s.Do("click Missile(Clone)", "wait 1");
		Missile missile = Session.Mine("Missile(Clone)").GetComponent<Missile>();
		Assert.Equal(1, Session.Get<MasterGUI>("UI Root").MissilesShot);
		Assert.Equal(missile.transform.position.x, Camera.x, 1);
		Assert.True(missile.GetComponent<Flight>().Fuel < 60);
		s.Do("press MissileRotRight", "wait 1.16", "release MissileRotRight", "wait 8");
		Assert.True(missile == null);
		Assert.Equal(60, Session.Enemy("maintower(Clone)").TotalHealth);
	}

	/// <summary>
	/// Samples the enemy missile every half second, for at most 15 seconds, and keeps its last
	/// position before it is destroyed; that point must lie near the player's capital.
	/// </summary>
	[Fact]
	public void AiMissileSteersToMyCapital()
	{
		using var s = new Session();
		s.StartLevel(4);
		Session.Mine("maintower").TotalHealth = 100000;
		s.Do("wait 121");
		Transform missile = Session.Enemy("Missile2(Clone)").transform;
		Assert.NotNull(missile.GetComponent<MissileAI>());
		Vector3 last = missile.position;
		// The wait sits in the loop's step, so the position is read before each wait and a
		// destroyed missile ends the loop with the last position kept.
		for (int i = 0; i < 30 && missile != null; i++, s.Do("wait 0.5")) last = missile.position;
		Assert.InRange(last.x, 25, 60);
		Assert.InRange(last.y, 0, 15);
	}

	// the anti-air cannon, and the shield building's auto turret
	[Theory]
	[InlineData("AntiAirCannon")]
	[InlineData("ShieldGenerator")]
	public void AirDefenceFiresFlakAtPlanes(string defence)
	{
		using var s = PlaneOnThePad();
		s.Place("AdvancedPowerGen", 550);
		s.Place(defence, -700);
		s.Do("click AirPlane(Clone)", "click AirLiftUp");
		ForgetFirstTapError();
		Health plane = Session.Mine("AirPlane(Clone)");
		s.Do("wait 5");
		Assert.True(plane == null || plane.TotalHealth < 40);
		// once the plane is down, or out of range, the defence stops firing
		s.Do("wait 10");
		Assert.Empty(Object.FindObjectsOfType<FlakBullet>());
	}

	/// <summary>
	/// The plane gets 1000 health so it survives the turret; four seconds after lift-off the
	/// barrel's up axis must point at the plane, a dot product above 0.98.
	/// </summary>
	[Fact]
	public void ShieldTurretAimsAtAPlane()
	{
		using var s = PlaneOnThePad();
		s.Place("AdvancedPowerGen", 550);
		Session.Mine("AirPlane(Clone)").TotalHealth = 1000;
		s.Place("ShieldGenerator", -700);
		s.Do("click AirPlane(Clone)", "click AirLiftUp", "wait 4");
		ForgetFirstTapError();
		Transform barrel = Object.FindObjectsOfType<AutoTurret>().Single().CannonBarrel.transform;
		Vector3 toPlane = (Session.Mine("AirPlane(Clone)").transform.position - barrel.position).normalized;
		Assert.True(Vector3.Dot(barrel.up, toPlane) > 0.98f);
	}

	/// <summary>
	/// Waits up to 20 seconds, half a second at a time, for the laser to pick a target, and stops
	/// early if the enemy missile is destroyed.
	/// </summary>
	[Fact]
	public void LaserFiresOnTheNearestEnemyInRange()
	{
		using var s = new Session();
		s.StartLevel(4);
		Base(s);
		s.Place("LaserCannon", -600);
		Laser laser = Session.Mine("Laser(Clone)").GetComponent<Laser>();
		Session.Mine("maintower").TotalHealth = 100000;
		s.Do("wait 121");
		Health missile = Session.Enemy("Missile2(Clone)");
		for (int i = 0; i < 40 && missile != null && laser.Target == null; i++) s.Do("wait 0.5");
		Assert.Same(missile.gameObject, laser.Target);
		Assert.True(missile.TotalHealth < 20);
	}

	/// <summary>
	/// A power plant raises power from 50 to 80 and costs 30 money; the money generator then takes
	/// power to 70 and money to 45, and five seconds later it has paid out 5.
	/// </summary>
	[Fact]
	public void PowerPlantsAndMoneyGeneratorsFeedTheBars()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Place("PowerPlantIcon", -150);
		Assert.Equal(80, Bars.CurrentPower);
		Assert.Contains("bar CurrentPowerBar: 80", s.Look());
		Assert.Contains("text over powerplant(Clone): +30", s.Look());
		s.Place("MoneyGenIcon", -250);
		Assert.Equal(70, Bars.CurrentPower);
		Assert.Equal("45", s.Label("MyMoneyLabel"));
		s.Do("wait 5");
		Assert.Equal("50", s.Label("MyMoneyLabel"));
		Assert.Contains("text over MoneyGenerator(Clone): +5", s.Look());
	}

	// the health bar is measured on its own frame, not the power bar's
	[Fact]
	public void HealthBarShowsTheCapitalsHealth()
	{
		using var s = new Session();
		s.StartLevel(1);
		// Changing the power bar's width must not change the health bar, which still shows 93
		// after the capital takes 50 damage.
		Bars.TotalPowerBarWidth = 114;
		s.Do("call maintower Health.DoDamage 50", "wait 0.1");
		Assert.Contains("bar CurrentHealthBar: 93", s.Look());
	}

	/// <summary>
	/// Winning level 1 opens level 2, awards one coin, stores the notification text and loads the
	/// splash scene after 7 seconds. The analytics stub prints the event once, as "analytics: "
	/// then the event name and its key=value pairs.
	/// </summary>
	[Fact]
	public void WinningALevel()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Do("call maintower(Clone) Health.DoDamage 100", "wait 0.1");
		Assert.Equal("Victory! (yellow)", s.Label("Title"));
		Assert.Equal("+1", s.Label("NewCoins"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Level 1 Complete", PlayerPrefs.GetString("NotificationTitle"));
		Assert.Equal("You won 1 coins!", PlayerPrefs.GetString("NotificationDesc"));
		s.Do("wait 7");
		Assert.Equal("splash", Application.loadedLevelName);
		Assert.Single(s.Printed.ToString().Split('\n'), l => l == "analytics: playerWon user=ann, level=1");
		Assert.Single(s.Logged.ToString().Split('\n'), l => l.StartsWith("user won"));
	}

	// a few buildings earn no time bonus; from three on, a faster win earns more
	[Theory]
	[InlineData(2, 0, 1)]
	[InlineData(8, 66, 14)]
	public void WinCoinsFollowWhatWasBuiltAndTheTimeTaken(int built, int seconds, int coins)
	{
		using var s = new Session();
		s.StartLevel(1);
		Session.Mine("maintower").TotalHealth = 100000;
		s.Do("wait " + seconds);
		Session.Get<MasterGUI>("UI Root").TotalObjectsBuilt = built;
		s.Do("call maintower(Clone) Health.DoDamage 100", "wait 0.1");
		Assert.Equal("+" + coins, s.Label("NewCoins"));
	}

	/// <summary>
	/// Losing costs one coin, empties the health bar and loads the splash scene after 7 seconds.
	/// </summary>
	[Fact]
	public void LosingALevel()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Do("call maintower Health.DoDamage 100", "wait 0.1");
		Assert.Equal("Defeat (red)", s.Label("Title"));
		Assert.Equal("-1", s.Label("NewCoins"));
		Assert.Equal(0, Bars.CurrentHealth);
		Assert.Equal("Level 1 Failed", PlayerPrefs.GetString("NotificationTitle"));
		s.Do("wait 7");
		Assert.Equal("splash", Application.loadedLevelName);
		Assert.Single(s.Logged.ToString().Split('\n'), l => l.StartsWith("user lost"));
	}

	/// <summary>
	/// Each popup waits for its step: placing a generator, a power plant and a cannon, selecting
	/// the cannon, buying a bullet, turning, pinching and dragging. After the last popup the
	/// tutorial returns to the splash scene.
	/// </summary>
	[Fact]
	public void TutorialStepsInOrderThenHome()
	{
		using var s = new Session();
		s.Login("ann");
		PlayerPrefs.SetInt("Level", 2);
		s.Do("click TutorialButton", "wait 0.1");
		// The popup lines start with "label ", six characters, so this returns the popup's name
		// before the colon.
		string Popup() => s.Lines("label Popup").Single().Split(':')[0].Substring(6);
		Assert.Equal("Popup0", Popup());
		s.Do("wait 4.5");
		Assert.Equal("Popup1", Popup());
		s.Do("click MoneyGenIcon", "wait 0.1");
		Assert.NotNull(s.Label("ScrollDialog"));
		s.Do("drag -150", "wait 0.1");
		Assert.NotNull(s.Label("PlaceMeDialog"));
		s.Do("click ConfirmObjectButton", "wait 0.1");
		Assert.Equal("Popup2", Popup());
		s.Place("PowerPlantIcon", -250);
		Assert.Equal("Popup3", Popup());
		s.Place("BasicCannon", -350);
		Assert.Equal("Popup4", Popup());
		s.Do("click Cannon(Clone)", "wait 0.1");
		Assert.Equal("Popup5", Popup());
		s.Do("click BasicBUlletIcon", "wait 0.1");
		Assert.Equal("Popup6", Popup());
		s.Do("press CannonRight", "wait 0.8", "release CannonRight", "wait 0.1");
		Assert.Equal("Popup7", Popup());
		s.Do("pinch -1000", "wait 0.1");
		Assert.Equal("Popup8", Popup());
		s.Do("drag -3000", "wait 0.1");
		Assert.Equal("Popup9", Popup());
		s.Do("wait 4.1");
		Assert.Equal("splash", Application.loadedLevelName);
		// the levels open are those open before the tutorial
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
	}
}
