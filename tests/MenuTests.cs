/*
 * Plays the menu scene through Session: registering and logging in by name, password and Facebook,
 * the server version alert, Google Play sign-in with achievements and leaderboards, buying
 * research, listing strongholds, and level locks. Server state is kept across Restart and
 * SwitchDevice, but SwitchDevice deletes the prefs file. Most checks read screen labels,
 * PlayerPrefs, or the console text in Printed and Logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu scene: login, version check, Google Play, achievements, research, strongholds, levels.
public class MenuTests
{
	[Fact]
	public void LogInByName()
	{
		using var s = new Session();
		s.Login("ann");
		// A new player starts with no wins, no losses, no battles and 100 trophies.
		Assert.Equal(new[] { "0", "0", "0", "100" }, new[] { s.Label("Wins"), s.Label("Losses"), s.Label("TotalBattles"), s.Label("TrophyLabel") });
		Assert.Contains("button PlayButton", s.Look());

		// the next start logs the saved name back in
		s.Post("points.php", "userid=1&device=x&amount=7");
		s.Restart();
		Assert.Equal("1", s.Label("Wins"));
		Assert.Equal("107", s.Label("TrophyLabel"));

		// with the saved name gone, a name another script logs in is saved; typing it opens the main view
		s.SwitchDevice("device-1");
		// The device is again the one that registered ann, so no password is asked, unlike on
		// device-2.
		s.Do("call UI Root LoginScript.DoUsernameLogin ann", "wait 0.2");
		Assert.Equal("ann", PlayerPrefs.GetString("MyUserName"));
		s.Login("ann");
		Assert.Contains("button PlayButton", s.Look());
	}

	/// <summary>
	/// ann (3 characters) is accepted elsewhere, while the empty name, 2 or 13 characters, and a
	/// name with ! are all refused.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("ab")]
	[InlineData("abcdefghijklm")]
	[InlineData("ann!")]
	public void BadNamesAskForAnother(string name)
	{
		using var s = new Session();
		s.Login(name);
		Assert.NotNull(s.Label("ChooseDifferent"));
		Assert.Equal("", PlayerPrefs.GetString("MyUserName"));
		Assert.DoesNotContain("button PlayButton", s.Look());
	}

	[Fact]
	public void NameOfAnotherDeviceAsksForPassword()
	{
		using var s = new Session();
		s.Login("ann");
		s.SwitchDevice("device-2");
		s.Login("ann");
		Assert.Contains("button LoginWithPassButton", s.Look());
		Assert.DoesNotContain("button PlayButton", s.Look());
		// A name registered on another device leaves Authenticated at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Authenticated"));
	}

	[Fact]
	public void LogInWithPassword()
	{
		using var s = new Session();
		s.Login("ann");
		// the password and e-mail go only to a server whose certificate this device trusts
		s.DoUntrusted("type SetPasswordInput secret", "type SetEmailInput ann@mail.example", "click SetPasswordButton", "wait 0.1");
		// The input stays open because nothing reached the server.
		Assert.Contains("input SetPasswordInput", s.Look());
		// The same password on a device that trusts the certificate is accepted and closes the
		// input.
		s.Do("click SetPasswordButton", "wait 0.1");
		Assert.DoesNotContain("input SetPasswordInput", s.Look());
		s.SwitchDevice("device-2");
		s.Login("ann");
		s.DoUntrusted("type PasswordInput secret", "click LoginWithPassButton", "wait 0.1");
		Assert.DoesNotContain("button PlayButton", s.Look());
		s.Do("type PasswordInput wrong", "click LoginWithPassButton", "wait 0.1");
		Assert.NotNull(s.Label("LogErrorMess"));
		s.Do("type PasswordInput secret", "click LoginWithPassButton", "wait 0.1");
		Assert.Null(s.Label("LogErrorMess"));
		Assert.Contains("button PlayButton", s.Look());
		// A password login sets Authenticated to 2; the Facebook login below sets it to 1.
		Assert.Equal(2, PlayerPrefs.GetInt("Authenticated"));
	}

	[Fact]
	public void EmptyPasswordSendsNothing()
	{
		using var s = new Session();
		s.Login("ann");
		s.Do("click SetPasswordButton", "wait 0.1");
		Assert.Contains("input SetPasswordInput", s.Look());
		// An empty password must keep the input open and never log that a password is being set.
		Assert.DoesNotContain("working setting new password", s.Logged.ToString());
	}

	[Fact]
	public void FacebookRegistersAndLogsIn()
	{
		using var s = new Session();
		s.Do("call UI Root LoginScript.DoFacebookRegLogin fay fay@mail.example", "wait 0.1");
		Assert.Equal("fay", PlayerPrefs.GetString("MyUserName"));
		// the next start shows the registered name and logs it back in
		s.Restart();
		Assert.Contains("input UsernameInput: fay", s.Look());
		Assert.Equal(1, PlayerPrefs.GetInt("Authenticated"));
		// fay is the first player on this server, so she gets UserID 1.
		Assert.Equal(1, PlayerPrefs.GetInt("UserID"));
	}

	[Theory]
	[InlineData("1.0", false)]
	[InlineData("1.1", true)]
	public void VersionCheck(string serverVersion, bool alert)
	{
		using var s = new Session(version: serverVersion);
		// The session's server version is 1.0 by default; only 1.1 brings up the alert.
		Assert.Equal(alert, s.Label("NewVersionAlert") != null);
	}

	[Fact]
	public void GooglePlaySignInAndAchievements()
	{
		// The player name makes gina the Google Play player; without it, sign-in fails, as the
		// next test shows.
		using var s = new Session(player: "gina");
		s.Do("wait 0.5", "click GoogleLoginButton", "wait 0.1");
		Assert.Contains("button PlayButton", s.Look());
		Assert.Equal("gina", PlayerPrefs.GetString("GameNetworkUsername"));
		Assert.Equal("gina", PlayerPrefs.GetString("MyUserName"));

		s.Do("call UI Root GameNetworkScript.ResetGUI", "call UI Root GameNetworkScript.UnlockAcheivement ACH_PILOT",
			"call UI Root GameNetworkScript.ReportScore 42 LEADER_BATTLES", "call UI Root GameNetworkScript.OpenAchievements",
			"call UI Root GameNetworkScript.OpenLetterboardAll", "call UI Root GameNetworkScript.OpenLetterboard LEADER_BATTLES");
		Assert.Null(s.Label("MultiplayerAlertArea"));
		string printed = s.Printed.ToString();
		// These lines are the console text that the achievement, analytics and leaderboard calls
		// print.
		Assert.Contains("achievements: ACH_PILOT 100%", printed);
		Assert.Contains("analytics: openedAchievements username=gina", printed);
		Assert.Contains("leaderboard: LEADER_BATTLES 42", printed);

		// remembered: the next start signs in quietly when asked
		PlayerPrefs.DeleteKey("MyUserName");
		s.Restart();
		s.Do("wait 0.5", "call UI Root GameNetworkScript.QuietlySignInGoogle", "wait 0.1");
		Assert.Equal("avatar/g-gina.png", PlayerPrefs.GetString("GoogleAvatarUrl"));
		Assert.Equal("100", s.Label("TrophyLabel"));
	}

	[Fact]
	public void GooglePlaySignInFailsWithoutAPlayer()
	{
		using var s = new Session();
		s.Do("wait 0.5", "click GoogleLoginButton", "wait 0.1", "call UI Root GameNetworkScript.QuietlySignInGoogle", "wait 0.1");
		Assert.DoesNotContain("button PlayButton", s.Look());
		Assert.Equal(0, PlayerPrefs.GetInt("GameNetworkAuthenticated"));
	}

	[Fact]
	public void AchievementsReportedOnceFromSavedTotals()
	{
		using var s = new Session(player: "ach");
		// These prefs are set before Restart so that the game reads them as it starts.
		PlayerPrefs.SetInt("GameNetworkAuthenticated", 1);
		PlayerPrefs.SetInt("Coins", 300);
		PlayerPrefs.SetInt("PlayerLosses", 5);
		s.Restart();
		s.Do("wait 6.1");
		string[] reported = s.Printed.ToString().Split('\n').Where(l => l.StartsWith("achievement: ")).ToArray();
		// 300 coins meet both coin achievements, and 5 losses meet the minor-loser one, in this
		// printed order.
		Assert.Equal(new[] { "ACHIEVEMENT_ID_100_COINS", "ACHIEVEMENT_ID_250_COINS", "ACHIEVEMENT_ID_MINOR_LOSER" }, reported.Select(l => l.Split(' ')[1]));

		s.Restart();
		s.Do("wait 6.1");
		// Printed keeps its text across restarts, so a count still at 3 means the second start
		// reported nothing again.
		Assert.Equal(3, s.Printed.ToString().Split('\n').Count(l => l.StartsWith("achievement: ")));
		Assert.True(Session.Get<AchievementPointer>("UI Root").ACH_250_COINS);
	}

	[Fact]
	public void StepAchievementGoesOnToTheEnd()
	{
		using var s = new Session(player: "step");
		s.Do("wait 0.5", "click GoogleLoginButton", "wait 0.1",
			"call UI Root AchievementPointer.TryDoStepAchievement ACHIEVEMENT_ID_100_ROUNDS 30",
			"call UI Root AchievementPointer.TryDoStepAchievement ACHIEVEMENT_ID_100_ROUNDS 100");
		// A step of 30 followed by 100 must end at 100%.
		Assert.Contains("achievement: ACHIEVEMENT_ID_100_ROUNDS 100%", s.Printed.ToString());
	}

	[Fact]
	public void ResearchBuysTheNextLevel()
	{
		using var s = new Session(startCoins: 30);
		s.Login("ann");
		s.Do("click ResearchButton");
		Assert.Equal(4, s.Lines("button ").Count(l => l.EndsWith("_increase") || l.EndsWith("_accuracy") || l.EndsWith("_cost") || l.EndsWith("_required")));
		s.Do("click money_increase", "wait 0.1");
		// From 30 coins, buying the first money level leaves 5, so it cost 25; the next level
		// costs 85, shown in red because 5 is too little.
		Assert.Equal(new[] { "5", "5" }, new[] { s.Label("TrophyLabel"), Session.Get<UILabel>("ResearchCoins").text });
		Assert.Equal(1, PlayerPrefs.GetInt("research_money"));
		Assert.Equal("85 (red)", s.Label("money_increase/Price"));

		// too few coins: nothing changes
		s.Do("click building_cost", "wait 0.1");
		Assert.Equal("5", s.Label("TrophyLabel"));
		// The purchase is refused: coins and the building level stay unchanged.
		Assert.Equal(0, PlayerPrefs.GetInt("research_building"));
	}

	[Fact]
	public void StrongholdsListPlayersAndStartABattle()
	{
		using var s = new Session();
		s.Post("login-check.php", "username=bob&device=bobs&userid=0");
		s.Post("update-layout.php", "userid=1&device=bobs&json=" + System.Uri.EscapeDataString(",{\"object\": \"Cannon\", \"x\": \"-20\", \"y\": \"1.6\"}"));
		s.Login("ann");
		s.Post("points.php", "userid=2&device=bobs&amount=-4");
		s.Do("click RefreshButton", "wait 0.1");
		// The refresh lists bob twice, once plainly and once with -4 beside the name.
		Assert.Equal(new[] { "label UserBlock(Clone)/Username: bob", "label UserBlock(Clone)/Username: bob -4" }, s.Lines("label UserBlock"));
		s.Do("click bob", "wait 0.1");
		Assert.Equal("battle", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerBattle"));
		// Clicking a listed player starts a player battle against that name.
		Assert.Equal("bob", PlayerPrefs.GetString("BattlePlayerName"));
	}

	[Theory]
	[InlineData(3, "Level3", true)]
	[InlineData(3, "Level4", false)]
	[InlineData(0, "Level1", true)]
	[InlineData(9, "Level6", false)]
	public void LevelLocks(int savedLevel, string button, bool opens)
	{
		using var s = new Session();
		s.Login("ann");
		PlayerPrefs.SetInt("Level", savedLevel);
		// Level is set after login, so the level screen reads it when PlayButton opens it.
		s.Do("click PlayButton", "wait 0.1", "click " + button, "wait 0.1");
		Assert.Equal(opens ? "battle" : "levels", Application.loadedLevelName);
		// Substring(5) drops the word Level, so Level3 asks UI Root for a component named AI3.
		if (opens) Assert.NotNull(GameObject.Find("UI Root").GetComponent("AI" + button.Substring(5)));
	}

	[Fact]
	public void PlayingAnEarlierLevelKeepsLaterLevelsOpen()
	{
		using var s = new Session();
		s.Login("ann");
		PlayerPrefs.SetInt("Level", 3);
		s.Do("click PlayButton", "wait 0.1", "click Level1", "wait 0.1", "click ExitButton", "click ExitYes", "wait 0.1", "click PlayButton", "wait 0.1");
		// Playing level 1 must not lower the saved progress, so Level3 stays unlocked.
		Assert.False(Session.Get<SubmitLevels>("Level3").IsLocked);
	}
}
