/*
 * Keeps one local completion flag per achievement id so that achievements are not reported to the
 * social platform again. On Start, when a saved preference says the game network was signed into
 * before, a coroutine waits four seconds and authenticates the local user. If that succeeds, it
 * sets isSocial and loads the player's achievements, whose completed state CheckCompleted copies
 * into the flags. TryDoAchievement and TryDoStepAchievement first ask AlreadyCompleted and report
 * progress only for ids not yet flagged, then flag them after a successful report. Nothing here
 * sets a flag back to false.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AchievementPointer : MonoBehaviour {

	/// <summary>
	/// Read from saved preferences in Awake; PlayerPrefs.GetInt gives 0 when the key has never been
	/// saved.
	/// </summary>
	private int level;
	private int myCoins;

	public UILabel AchievementTitle;
	public UILabel AchievementDescription;
	
	/// <summary>
	/// Becomes true only inside the successful authentication callback in RunOperation, so other
	/// scripts can poll it to learn that sign-in finished and achievements are being loaded.
	/// </summary>
	public bool isSocial = false;
	/// <summary>
	/// Each flag below pairs with one exact "ACHIEVEMENT_ID_..." string; adding an achievement
	/// needs a field plus a matching branch in both CheckCompleted and AlreadyCompleted, or it is
	/// never flagged and is reported every time.
	/// </summary>
	public bool ACH_FIRST_SHOT = false;
	public bool ACH_ENEMY_DESTROY = false;
	public bool ACH_MULTIPLAYER = false;
	public bool ACH_NEW_RESEARCH = false;
	public bool ACH_MAX_RESEARCH = false;
	public bool ACH_DESTROYED_10 = false;
	public bool ACH_STRONG_BUILT = false;
	public bool ACH_LEVEL_15 = false;
	public bool ACH_BEAT_STRONGHOLD = false;
	public bool ACH_LASERS = false;
	public bool ACH_500_COINS = false;
	public bool ACH_IM_RICH = false;
	public bool ACH_FIRST_LEVELS = false;
	public bool ACH_ADVANCED_STRUC = false;
	public bool ACH_UP_TO_DATE = false;
	public bool ACH_100_COINS = false;
	public bool ACH_250_COINS = false;
	public bool ACH_25_BATTLES = false;
	public bool ACH_STICKY_BOMB = false;
	public bool ACH_100_ROUNDS = false;
	public bool ACH_LARGE_STRHD = false;
	public bool ACH_MINOR_LOSER = false;
	public bool ACH_SMART_SHOOTER = false;
	public bool ACH_CHATTY = false;
	public bool ACH_EPIC_BATTLER = false;
	public bool ACH_PILOT = false;
	public bool ACH_MISSILES = false;
	public bool ACH_100_BATTLES = false;
	public bool ACH_INSANE_WAR = false;
	public bool ACH_SPACE_REVOLUTION = false;
	
	/// <summary>
	/// Compares aid against every known id with exact, case-sensitive string equality and sets the
	/// matching flag only when finished is true. An unknown id or finished false changes nothing,
	/// and percent is never read. Example: ("ACHIEVEMENT_ID_CHATTY", false, 60) leaves ACH_CHATTY
	/// as it was.
	/// </summary>
	public void CheckCompleted(string aid, bool finished, double percent = 0) {
		if(aid == "ACHIEVEMENT_ID_FIRST_SHOT") {
			if(finished) {
				ACH_FIRST_SHOT = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_ENEMY_DESTROY") {
			if(finished) {
				ACH_ENEMY_DESTROY = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MULTIPLAYER") {
			if(finished) {
				ACH_MULTIPLAYER = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_NEW_RESEARCH") { 
			if(finished) {
				ACH_NEW_RESEARCH = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_MAX_RESEARCH") { 
			if(finished) {
				ACH_MAX_RESEARCH = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_DESTROYED_10") { 
			if(finished) {
				ACH_DESTROYED_10 = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_STRONG_BUILT") { 
			if(finished) {
				ACH_STRONG_BUILT = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_LEVEL_15") { 
			if(finished) {
				ACH_LEVEL_15 = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_BEAT_STRONGHOLD") { 
			if(finished) {
				ACH_BEAT_STRONGHOLD = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_500_COINS") { 
			if(finished) {
				ACH_500_COINS = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_IM_RICH") { 
			if(finished) {
				ACH_IM_RICH = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_FIRST_LEVELS") { 
			if(finished) {
				ACH_FIRST_LEVELS = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_ADVANCED_STRUC") { 
			if(finished) {
				ACH_ADVANCED_STRUC = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_UP_TO_DATE") {
			if(finished) {
				ACH_UP_TO_DATE = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_COINS") {
			if(finished) {
				ACH_100_COINS = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_250_COINS") {
			if(finished) {
				ACH_250_COINS = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_25_BATTLES") {
			if(finished) {
				ACH_25_BATTLES = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_STICKY_BOMB") {
			if(finished) {
				ACH_STICKY_BOMB = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_ROUNDS") {
			if(finished) {
				ACH_100_ROUNDS = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_LARGE_STRHD") {
			if(finished) {
				ACH_LARGE_STRHD = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MINOR_LOSER") {
			if(finished) {
				ACH_MINOR_LOSER = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_SMART_SHOOTER") {
			if(finished) {
				ACH_SMART_SHOOTER = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_CHATTY") {
			if(finished) {
				ACH_CHATTY = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_EPIC_BATTLER") {
			if(finished) {
				ACH_EPIC_BATTLER = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_PILOT") {
			if(finished) {
				ACH_PILOT = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MISSILES") {
			if(finished) {
				ACH_MISSILES = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_BATTLES") {
			if(finished) {
				ACH_100_BATTLES = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_INSANE_WAR") {
			if(finished) {
				ACH_INSANE_WAR = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_SPACE_REVOLUTION") {
			if(finished) {
				ACH_SPACE_REVOLUTION = true;
			}
		}
	}
	
	/// <summary>
	/// Returns true only when aid matches a known id whose flag is set; any unknown id gives false,
	/// so the Try methods still report it every time they are called.
	/// </summary>
	public bool AlreadyCompleted(string aid) {
		bool alrdone = false;
		
		if(aid == "ACHIEVEMENT_ID_FIRST_SHOT") {
			if(ACH_FIRST_SHOT == true) {
				alrdone = true;
			}
		}
		
		if(aid == "ACHIEVEMENT_ID_ENEMY_DESTROY") {
			if(ACH_ENEMY_DESTROY == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MULTIPLAYER") {
			if(ACH_MULTIPLAYER == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_NEW_RESEARCH") {
			if(ACH_NEW_RESEARCH == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MAX_RESEARCH") {
			if(ACH_MAX_RESEARCH == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_DESTROYED_10") {
			if(ACH_DESTROYED_10 == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_STRONG_BUILT") {
			if(ACH_STRONG_BUILT == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_LEVEL_15") {
			if(ACH_LEVEL_15 == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_BEAT_STRONGHOLD") {
			if(ACH_BEAT_STRONGHOLD == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_500_COINS") {
			if(ACH_500_COINS == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_IM_RICH") {
			if(ACH_IM_RICH == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_FIRST_LEVELS") {
			if(ACH_FIRST_LEVELS == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_ADVANCED_STRUC") {
			if(ACH_ADVANCED_STRUC == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_UP_TO_DATE") {
			if(ACH_UP_TO_DATE == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_COINS") {
			if(ACH_100_COINS == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_250_COINS") {
			if(ACH_250_COINS == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_25_BATTLES") {
			if(ACH_25_BATTLES == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_STICKY_BOMB") {
			if(ACH_STICKY_BOMB == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_ROUNDS") {
			if(ACH_100_ROUNDS == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_LARGE_STRHD") {
			if(ACH_LARGE_STRHD == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MINOR_LOSER") {
			if(ACH_MINOR_LOSER == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_SMART_SHOOTER") {
			if(ACH_SMART_SHOOTER == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_CHATTY") {
			if(ACH_CHATTY == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_EPIC_BATTLER") {
			if(ACH_EPIC_BATTLER == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_PILOT") {
			if(ACH_PILOT == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_MISSILES") {
			if(ACH_MISSILES == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_100_BATTLES") {
			if(ACH_100_BATTLES == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_INSANE_WAR") {
			if(ACH_INSANE_WAR == true) {
				alrdone = true;
			}
		}

		if(aid == "ACHIEVEMENT_ID_SPACE_REVOLUTION") {
			if(ACH_SPACE_REVOLUTION == true) {
				alrdone = true;
			}
		}
		
		return alrdone;
	}

	/// <summary>
	/// Both values come from saved preferences and are 0 on a first run.
	/// </summary>
	void Awake() {
		level = PlayerPrefs.GetInt("MaxLevel");
		myCoins = PlayerPrefs.GetInt("Coins");
	}

	/// <summary>
	/// The callback may arrive later than this coroutine's last step. On a failed sign-in isSocial
	/// stays false and no achievements are loaded, so every flag keeps its default of false.
	/// </summary>
	IEnumerator RunOperation() {
		yield return new WaitForSeconds(4f);

		Social.localUser.Authenticate((bool success) => {
			// handle success or failure
			if(success) {
				isSocial = true;
				LoadAchievements();
			}
		});
	}

	void Start() {
		// Silent sign-in is tried only when the saved GameNetworkAuthenticated value is exactly 1.
		// The coroutine is started by its string name, so renaming RunOperation without changing
		// this string stops it from running.
		if(PlayerPrefs.GetInt("GameNetworkAuthenticated") == 1) {
			StartCoroutine("RunOperation");
		}	
	}

	/// <summary>
	/// Sends each returned achievement's id, completed state and percent to CheckCompleted. An
	/// empty result leaves all flags unchanged, and a load never clears a flag that is already
	/// true.
	/// </summary>
	public void LoadAchievements() {
		Social.LoadAchievements (achievements => {
			if (achievements.Length > 0) {
				foreach (IAchievement achievement in achievements) {
					CheckCompleted(achievement.id, achievement.completed, achievement.percentCompleted);
				}
			}
		});
	}

	/// <summary>
	/// Reports 100 percent only for an id not yet flagged and flags it when the report succeeds, so
	/// later calls skip the network. The flag is set only in the callback, so a second call made
	/// before that callback arrives reports the id again.
	/// </summary>
	public void TryDoAchievement(string aid) {
		bool alrdonealready = AlreadyCompleted(aid);
		if(alrdonealready == false) {
			Social.ReportProgress (aid, 100.0, success => {
				if(success) {
					CheckCompleted(aid, true, 0);
				}
			});
		}
	}
	
	/// <summary>
	/// A successful report marks the achievement finished locally only when process reaches 100,
	/// so later progress for that id is still sent until then.
	/// </summary>
	public void TryDoStepAchievement(string aid, double process) {
		bool alrdonealready = AlreadyCompleted(aid);
		if(alrdonealready == false) {
			Social.ReportProgress (aid, process, success => {
				if(success) {
					// Example: a successful report of 40 calls CheckCompleted with finished false,
					// so nothing changes; a report of 100 sets the flag and stops further reports
					// for that id.
					CheckCompleted(aid, process >= 100, process);
				}
			});
		}
	}
	
	/// <summary>
	/// With all true it reports the achievement at 100 percent; otherwise it adds steps to an
	/// incremental achievement through the Play Games platform directly. Neither path updates the
	/// local flags, and the result of each callback is ignored.
	/// </summary>
	void DoReport(string id, bool all = true, int steps = 0) {
		if(all) {
			Social.ReportProgress(id, 100.0, success => {
			});
		} else {
			PlayGamesPlatform.Instance.IncrementAchievement (id, steps, (bool success) => {
			});
		}
	}
}
