/*
 * Plays stronghold building and player battles through Session, with a second player's layout
 * posted to the server directly. BobsStronghold registers bob before anyone else, so he is user 1
 * and ann, who logs in after him, is user 2. BattleBob then logs ann in, optionally sets a
 * research level and opens the battle. Checks cover the saved layout text, positions on screen,
 * the player AI's fighting level, coin transfers after a win or loss, and research bonuses.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Building my stronghold, and battles against the strongholds other players saved.
public class StrongholdTests
{

	// bob's saved stronghold: a cannon 20 in front of his capital and a power plant behind it
	static void BobsStronghold(Session s)
	{
		s.Post("login-check.php", "username=bob&device=bobs&userid=0");
		// The layout text starts with a comma, the same form used in the menu test that lists
		// strongholds.
		s.Post("update-layout.php", "userid=1&device=bobs&json=" + Uri.EscapeDataString(",{\"object\": \"Cannon\", \"x\": \"-20\", \"y\": \"1.6\"},{\"object\": \"powerplant\", \"x\": \"15\", \"y\": \"2.1\"}"));
	}

	static Session BattleBob(string research = null, int level = 0)
	{
		var s = new Session();
		BobsStronghold(s);
		s.Login("ann");
		// The research pref is set after login and before the battle starts, so the battle reads
		// the new level.
		if (research != null) PlayerPrefs.SetInt(research, level);
		s.Do("click bob", "wait 0.1");
		return s;
	}

	[Fact]
	public void BuildModeLoadsPlacesSavesAndResets()
	{
		using var s = new Session();
		s.Login("bob");
		s.Do("click BuildStrongholdButton", "wait 0.5");
		Assert.Equal(90, Camera.main.orthographicSize);
		Assert.Contains("button SaveButton", s.Look());
		s.Place("MoneyGenIcon", -150);
		s.Place("PowerPlantIcon", -250);
		s.Do("click SaveButton", "wait 0.2");
		Assert.NotNull(s.Label("SavedLabel"));
		// The MoneyGenerator placed with a drag of -150 is stored at x -15.
		Assert.Contains("{\"object\":\"MoneyGenerator\",\"x\":\"-15\",\"y\":\"1.6\"}", s.Post("layout.php", "userid=1"));
		s.Do("click ResetButton", "wait 0.1");
		Assert.Single(s.Lines("object "));

		s.Do("click ExitButton", "click ExitYes", "wait 0.1", "click BuildStrongholdButton", "wait 0.5");
		// Entering build mode again loads the saved objects as mine, with health 50 and 60.
		Assert.Contains("object MoneyGenerator(Clone) (45.0, 1.6) mine health 50", s.Look());
		Assert.Contains("object powerplant(Clone) (55.0, 2.1) mine health 60", s.Look());
	}

	[Fact]
	public void SaveWithoutNetworkShowsNoSaved()
	{
		using var s = new Session();
		s.Login("bob");
		s.Do("click BuildStrongholdButton", "wait 0.5");
		s.Place("MoneyGenIcon", -150);
		s.NetworkDown();
		// NetworkDown clears the proxy, so the save fails and no saved label appears.
		s.Do("click SaveButton", "wait 0.2");
		Assert.Null(s.Label("SavedLabel"));
	}

	[Fact]
	public void LayoutsReadAndWriteTheSameOnACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma; the layout must still read 1.6 and save "1.6", not
		// "1,6".
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using var s = BattleBob();
			Assert.Equal(1.6f, Session.Enemy("Cannon(Clone)").transform.position.y);
			s.Do("click ExitButton", "click ExitYes", "wait 0.1", "click BuildStrongholdButton", "wait 0.5");
			s.Place("MoneyGenIcon", -150);
			s.Do("click SaveButton", "wait 0.2");
			// ann registered after bob, so her layout is under userid 2.
			Assert.Contains("\"y\":\"1.6\"", s.Post("layout.php", "userid=2"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void BattleAnotherPlayersStronghold()
	{
		using var s = BattleBob();
		Assert.Equal("bob", s.Label("EnemyName"));
		Assert.Equal("1.jpg", Session.Get<DownloadTexture>("EnemyAvatar").url);
		// bob's layout faces me: his cannon stands in front of his capital
		Assert.Contains("object Cannon(Clone) (290.0, 1.6) enemy", s.Look());
		Assert.NotNull(Session.Enemy("Cannon(Clone)").GetComponent<AiCannon>());

		// the AI answers damage to its capital with its heaviest fire
		s.Do("wait 4", "call maintower(Clone) Health.DoDamage 40", "wait 5");
		// 40 damage to the AI's capital raises its fighting level to 8.
		Assert.Equal(8, Session.Get<PlayerAI>("UI Root").FightingLevelNow);
		Health capital = Session.Get<Health>("maintower");
		// The loop waits up to 15 seconds, one at a time, until the AI's fire first hurts my
		// capital.
		for (int i = 0; i < 15 && capital.TotalHealth == 100; i++) s.Do("wait 1");
		Assert.True(capital.TotalHealth < 100);

		// winning takes coins from the other player
		capital.TotalHealth = 1000;
		s.Do("call maintower(Clone) Health.DoDamage 60", "wait 4");
		Assert.Equal("Victory! (yellow)", s.Label("Title"));
		// The win moves one coin: ann goes from 100 to 101 and bob from 100 to 99.
		Assert.Contains("\"coins\":101,\"win\":1", s.Post("login-check.php", "username=ann&device=x&userid=0"));
		Assert.Contains("\"coins\":99,\"win\":0,\"lost\":1", s.Post("login-check.php", "username=bob&device=x&userid=0"));
		Assert.Equal(101, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void LosingToAPlayerGivesThemCoins()
	{
		using var s = BattleBob();
		// Damaging my own capital by 100 ends the battle in defeat.
		s.Do("wait 4", "call maintower Health.DoDamage 100", "wait 0.2");
		Assert.Equal("Defeat (red)", s.Label("Title"));
		Assert.Equal("you were destroyed!", PlayerPrefs.GetString("NotificationTitle"));
		Assert.Contains("\"coins\":99,\"win\":0,\"lost\":1", s.Post("login-check.php", "username=ann&device=x&userid=0"));
		Assert.Contains("\"coins\":101,\"win\":1", s.Post("login-check.php", "username=bob&device=x&userid=0"));
		// coins and this device's id go only to a server whose certificate this device trusts
		s.DoUntrusted("call UI Root PowerBars.PointsRequest 1 5", "wait 0.1");
		// The untrusted request left bob at 101 coins.
		Assert.Contains("\"coins\":101,\"win\":1", s.Post("login-check.php", "username=bob&device=x&userid=0"));
	}

	/// <summary>
	/// 12 bullets give level 5; nothing gives 0; one missile or aircraft on top lowers it to 4 or
	/// 3; 20 damage alone gives 6.
	/// </summary>
	[Theory]
	[InlineData(12, 0, 0, 0, 5)]
	[InlineData(0, 0, 0, 0, 0)]
	[InlineData(12, 1, 0, 0, 4)]
	[InlineData(12, 0, 1, 0, 3)]
	[InlineData(0, 0, 0, 20, 6)]
	public void PlayerAiLevelFollowsWhatIDid(int bullets, int missiles, int aircraft, int damage, int level)
	{
		using var s = BattleBob();
		MasterGUI me = Session.Get<MasterGUI>("UI Root");
		me.BulletsShot = bullets;
		me.MissilesShot = missiles;
		me.AircraftsShot = aircraft;
		Session.Enemy("maintower(Clone)").DoDamage(damage);
		s.Do("wait 5");
		Assert.Equal(level, Session.Get<PlayerAI>("UI Root").FightingLevelNow);
	}

	// a new level stops the volleys of the last one
	[Fact]
	public void PlayerAiStopsItsVolleysWhenItsLevelChanges()
	{
		using var s = BattleBob();
		Health capital = Session.Get<Health>("maintower");
		capital.TotalHealth = 100000;
		s.Do("wait 4", "call maintower(Clone) Health.DoDamage 40", "wait 10");
		// Ten seconds after the level 8 reaction, the level has dropped back to 0.
		Assert.Equal(0, Session.Get<PlayerAI>("UI Root").FightingLevelNow);
		s.Do("wait 10");
		int health = capital.TotalHealth;
		s.Do("wait 5");
		// The capital's health holds steady for 5 s, so no volley from the earlier level lands.
		Assert.Equal(health, capital.TotalHealth);
	}

	[Fact]
	public void ResearchLowersBuildingCostsInPlayerBattles()
	{
		using var s = BattleBob("research_building", 3);
		s.Do("wait 4", "click MoneyGenIcon", "wait 0.1");
		// Building research at level 3 makes the MoneyGenerator cost 15.
		Assert.Equal("15", s.Label("CostMoneyLabel"));
	}

	[Fact]
	public void ResearchRaisesPowerAndMoneyInPlayerBattles()
	{
		using var s = BattleBob("research_power", 2);
		PlayerPrefs.SetInt("research_money", 1);
		s.Do("wait 4");
		s.Place("PowerPlantIcon", -150);
		// Power research at level 2 gives 90 power with one power plant.
		Assert.Equal(90, Session.Get<PowerBars>("UI Root").CurrentPower);
		s.Place("MoneyGenIcon", -250);
		int money = PlayerPrefs.GetInt("Money");
		s.Do("wait 5");
		// With money research at level 1, 5 s add exactly 10 money.
		Assert.Equal(money + 10, PlayerPrefs.GetInt("Money"));
	}
}
