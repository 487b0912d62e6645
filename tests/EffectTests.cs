/*
 * Drives a Session through the menu and a level-1 battle and checks what scenes and prefabs show:
 * avatar textures, scrolling clouds, a drifting satellite, the capital's follow bubble, a turning
 * dish, explosions, sticky and long-range shells, and flak. Each test builds its world only
 * through Session commands and direct component edits. Each Session sits in a using, so Dispose
 * restores the console and checks the engine's error list even when an assertion fails.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The parts that the scenes and prefabs carry.
public class EffectTests
{

	[Fact]
	public void MenuGridAndAvatar()
	{
		using var s = new Session();
		s.Login("ann");
		// GameObject.Find must return ResearchGrid, or GetComponent throws before the assertion is
		// reached.
		Assert.Null(GameObject.Find("ResearchGrid").GetComponent<UIWidget>());
		AvatarTexture avatar = Session.Get<AvatarTexture>("ProfileAvatar");
		Assert.Equal(64, avatar.tex.width);
		// Assert.Same needs the very texture object the avatar built on the renderer's material,
		// not an equal copy.
		Assert.Same(avatar.tex, avatar.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(64, Session.Get<DownloadTexture>("AvatarImage").tex.height);
	}

	[Fact]
	public void BattleScenery()
	{
		using var s = new Session();
		s.StartLevel(1);
		GameObject satellite = GameObject.Find("Satellite");
		// The starting x is kept so that the later assertion can compare it after the drags.
		float x = satellite.transform.position.x;
		Vector2 clouds = GameObject.Find("Clouds").GetComponent<Renderer>().material.mainTextureOffset;
		// A drag of -200 must push the clouds' texture offset forward on x; the drag of 200
		// afterwards returns the view.
		s.Do("drag -200");
		Assert.True(GameObject.Find("Clouds").GetComponent<Renderer>().material.mainTextureOffset.x > clouds.x);
		s.Do("drag 200");
		Assert.True(satellite.transform.position.x > x);
		// an inverted background scrolls the other way
		Session.Get<ScrollingScript>("Clouds").Inverted = true;
		clouds = GameObject.Find("Clouds").GetComponent<Renderer>().material.mainTextureOffset;
		// With Inverted set, the same drag of -200 now lowers the offset instead.
		s.Do("drag -200");
		Assert.True(GameObject.Find("Clouds").GetComponent<Renderer>().material.mainTextureOffset.x < clouds.x);
		s.Do("drag 200");
		// The satellite is set to x 521; 0.1 s later the test expects it below x 0, not a little
		// further right.
		satellite.transform.position = new Vector3(521, 80, 0);
		s.Do("wait 0.1");
		Assert.True(satellite.transform.position.x < 0);

		// the capital's chat bubble floats under the HUD root, following it
		UIFollowTarget bubble = Object.FindObjectsOfType<UIFollowTarget>().Single(f => f.target.name == "maintower");
		Assert.Equal("HUD", bubble.transform.parent.name);

		// Build sets Money to 1000 first, so all three placements can be afforded in order.
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("ComTowerIcon", -350));
		Transform dish = Session.Mine("ComTower(Clone)").transform.Find("Dish");
		float turned = dish.localRotation.eulerAngles.y;
		s.Do("wait 1");
		// Euler angles lie in 0..360, so adding 360 before the modulo keeps a turn across zero
		// positive: from 300 to 30 gives (30 - 300 + 360) % 360 = 90. The precision of 1 rounds
		// both values to one decimal place.
		Assert.Equal(90, (dish.localRotation.eulerAngles.y - turned + 360) % 360, 1);

		s.Place("RebarVertIcon", -600);
		Session.Mine("RebarVert(Clone)").transform.rotation = Quaternion.Euler(0, 0, 80);
		// The 50 damage destroys the generator, and the tilted rebar beside it is gone as well.
		s.Do("call MoneyGenerator(Clone) Health.DoDamage 50", "wait 0.1");
		Assert.DoesNotContain("RebarVert(Clone)", s.Look());
		Assert.DoesNotContain("MoneyGenerator(Clone)", s.Look());
		Assert.Equal(2, Object.FindObjectsOfType<AutoDestroy>().Count(a => a.name == "MediumExplosion(Clone)"));
		s.Do("wait 1.1");
		// Every AutoDestroy object, both explosions included, must have been removed within 1.1 s.
		Assert.Empty(Object.FindObjectsOfType<AutoDestroy>());
	}

	[Fact]
	public void StickyAndLongRangeShells()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Build(1000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("ComTowerIcon", -350), ("BattleLabIcon", 250), ("BasicCannon", -450));
		// The two SelectedAmmo clicks leave Tri Bomb selected, as the next line checks.
		s.Do("wait 12", "click TriBombIcon", "click LongRangeBulletIcon", "click SelectedAmmo", "click SelectedAmmo");
		Assert.Equal("Tri Bomb", s.Label("SelectedAmmo/BulletLabel"));
		// Holding CannonRight for 1.72 s sets the aim; 6 s after firing, the bomb is stuck to the
		// enemy capital as its child.
		s.Do("click Cannon(Clone)", "press CannonRight", "wait 1.72", "release CannonRight", "click FireButton", "wait 6");
		StickyBomb bomb = Object.FindObjectsOfType<StickyBomb>().Single();
		Assert.Equal("maintower(Clone)", bomb.transform.parent.name);
		s.Do("wait 10");
		// Unity's overloaded == makes a destroyed object equal null, so this catches destruction
		// even though the reference is still held.
		Assert.True(bomb == null);
		Assert.Equal(60, Session.Enemy("maintower(Clone)").TotalHealth);

		// Four more SelectedAmmo clicks move the selection on to Long Range Bullet.
		s.Do("click SelectedAmmo", "click SelectedAmmo", "click SelectedAmmo", "click SelectedAmmo", "click FireButton", "wait 4.1");
		Assert.Equal("Long Range Bullet", s.Label("SelectedAmmo/BulletLabel"));
		AutoBullet shell = Object.FindObjectsOfType<AutoBullet>().Single();
		Assert.Same(Session.Enemy("Cannon(Clone)").gameObject, shell.HittingObject);
		// it turns back toward the cannon, and the tower stands in its way
		s.Do("wait 8");
		// The shell costs the tower 15 more health: 60 becomes 45.
		Assert.Equal(45, Session.Enemy("maintower(Clone)").TotalHealth);
	}

	[Fact]
	public void ShieldTurretFlakBurstsAtAltitude()
	{
		using var s = new Session();
		s.StartLevel(1);
		s.Build(2000, ("MoneyGenIcon", -150), ("PowerPlantIcon", -250), ("PowerPlantIcon", 150), ("ComTowerIcon", -350), ("BattleLabIcon", 250), ("LaunchPadIcon", -450), ("AirplaneIcon", -450), ("AdvancedPowerGen", 550), ("ShieldGenerator", -700));
		// a plane climbing high over the shield draws the turret's fire
		Session.Mine("AirPlane(Clone)").TotalHealth = 1000;
		s.Do("click AirPlane(Clone)", "click AirLiftUp", "wait 1.5", "press AirRotLeft", "wait 1.5", "release AirRotLeft", "wait 2");
		BattleTests.ForgetFirstTapError();
		Assert.True(Session.Mine("AirPlane(Clone)").transform.position.y > 70);
		Assert.Contains("I hit something: FlakBullet(Clone)", s.Logged.ToString());
		Assert.NotEmpty(Object.FindObjectsOfType<FlakBullet>());
		// Each flak shell must be below y 46 while the plane is above 70.
		Assert.All(Object.FindObjectsOfType<FlakBullet>(), f => Assert.True(f.transform.position.y < 46));
	}
}
