using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;

/// <summary>
/// Reads saved progress once and, after a delay, reports every achievement whose threshold the
/// saved totals already meet.
/// </summary>
public class AchievementLoader : MonoBehaviour {

	public int MyCoins; // These should now be loaded.
	public int MaxLevel; // These should now be loaded.
	public int Wins;
	public int Loss;
	public int Battles;

	public AchievementPointer Achievements;
	
	// Use this for initialization
	void Awake () {
		MyCoins = PlayerPrefs.GetInt("Coins");
		MaxLevel = PlayerPrefs.GetInt("MaxLevel");

		Wins = PlayerPrefs.GetInt("PlayerWins");
		Loss = PlayerPrefs.GetInt("PlayerLosses");
		// Battles is derived, not stored: 3 wins and 22 losses give 25, which meets the 25-battle
		// threshold.
		Battles = Wins + Loss;
	}
	
	void Start() {
		StartCoroutine(CheckWaitAchievements());
	}

	IEnumerator CheckWaitAchievements() {
		// The 6 second wait outlasts the 4 second delay before sign-in in AchievementPointer; a
		// slower sign-in is waited for, so the checks run once isSocial is set.
		yield return new WaitForSeconds(6f);
		while(!Achievements.isSocial) {
			yield return new WaitForSeconds(1f);
		}
		CheckAnythingNew();
	}

	public void CheckAnythingNew() {
		// Checks are independent, so 600 coins reports 100, 250 and 500 in one pass; duplicates
		// are filtered by TryDoAchievement.
		if(MyCoins >= 100) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_100_COINS");
		}

		if(MyCoins >= 250) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_250_COINS");
		}

		if(MyCoins >= 500) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_500_COINS");
		}

		if(MyCoins >= 10000) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_IM_RICH");
		}

		if(Wins >= 1) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_ENEMY_DESTROY");
		}

		if(Battles >= 25) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_25_BATTLES");
		}

		if(Battles >= 50) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_EPIC_BATTLER");
		}

		if(Battles >= 100) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_100_BATTLES");
		}

		if(Loss >= 5) {
			Achievements.TryDoAchievement("ACHIEVEMENT_ID_MINOR_LOSER");
		}
	}
}
