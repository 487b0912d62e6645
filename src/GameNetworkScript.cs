using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;

public class GameNetworkScript : MonoBehaviour {

	public bool UserAuthenticated = false;
	public GameObject LoginGoogleButton;
	public GameObject LoginGameCenterButton;
	public GameObject UiRoot;
	public GameObject AvatarImage;
	public GameObject MultiplayerAlertArea;
	public GameObject AchievementsButton;
	public GameObject LetterboardButton;
	public UIButton StoreButton;

	public SplashGUI SplashGUIObj;

	public ILocalUser thisUser;

	public bool isAndroid {
		get {
			bool returnBool = false;

			#if UNITY_ANDROID
			returnBool = true;
			#endif

			return returnBool;
		}
	}

	public bool isiPhone {
		get {
			bool returnBool = false;

			#if UNITY_IPHONE
			returnBool = true;
			#endif

			return returnBool;
		}
	}

	public bool ForceisiPhone {
		get {
			bool returnBool = false;

			#if UNITY_ANDROID
			returnBool = false;
			#endif

			return returnBool;
		}
	}

	IEnumerator WaitForGooglePlayServices() {
		yield return new WaitForSeconds(0.5f);

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	void Awake() {
		UiRoot = GameObject.Find("UI Root");
		SplashGUIObj = UiRoot.GetComponent<SplashGUI>();
	}

	void Start () {
		if(isAndroid) {
			NGUITools.SetActive(LoginGoogleButton, true);
			NGUITools.SetActive(LoginGameCenterButton, false);
		} else if(isiPhone) {
			NGUITools.SetActive(LoginGoogleButton, false);
			NGUITools.SetActive(LoginGameCenterButton, true);
		} else {
			NGUITools.SetActive(LoginGoogleButton, false);
			NGUITools.SetActive(LoginGameCenterButton, false);
		}

		StartCoroutine("WaitForGooglePlayServices");
	}

	public void ResetGUI() {
		if(isAndroid || ForceisiPhone) { // Don't do anything for a test machine.
			StoreButton.isEnabled = true;
		} else {
			StoreButton.isEnabled = false;
		}

		if(UserAuthenticated == true && isAndroid == true) {
			NGUITools.SetActive(AchievementsButton, true);
			NGUITools.SetActive(LetterboardButton, true);
			NGUITools.SetActive(MultiplayerAlertArea, false);
		} else {
			NGUITools.SetActive(AchievementsButton, false);
			NGUITools.SetActive(LetterboardButton, false);
			NGUITools.SetActive(MultiplayerAlertArea, true);
		}
	}

	public void SignInGoogle() {
		Social.localUser.Authenticate((bool success) => {
			if(success) {
				UserAuthenticated = true;
				PlayerPrefs.SetInt("GameNetworkAuthenticated", 1); // If we quit, we remember.

				if(isAndroid) {
					PassGooglePlayUserGUI(PlayGamesPlatform.Instance.localUser, true);
				}

				if(isiPhone) {
					PassGooglePlayUserGUI(Social.localUser, true);
				}
			}
		});
	}

	public void QuietlySignInGoogle() { // We don't all antagonize extra dialog-boxes, they don't have to know it was retried.
		if(PlayerPrefs.GetInt("GameNetworkAuthenticated") == 1) {
			Social.localUser.Authenticate((bool success) => {
				if(success) {
					UserAuthenticated = true;

					if(isAndroid) {
						PlayerPrefs.SetString("GoogleAvatarUrl", PlayGamesPlatform.Instance.GetUserImageUrl());
					}
					PassGooglePlayUserGUI(PlayGamesPlatform.Instance.localUser, false);

					if(isiPhone) {
						PassGooglePlayUserGUI(Social.localUser, false);
					}
				}
			});
		}
	}

	public void PassGooglePlayUserGUI(ILocalUser playUser, bool openTab=false) {
		PlayerPrefs.SetFloat("Registered", 1);
		PlayerPrefs.SetInt("Authenticated", 2);
		PlayerPrefs.SetInt("GameNetworkAuthenticated", 1);
		PlayerPrefs.SetString("GameNetworkID", playUser.id);
		PlayerPrefs.SetString("GameNetworkUsername", playUser.userName);
		UiRoot.GetComponent<LoginScript>().DoUsernameLogin(playUser.userName, openTab);
	}

	public void UnlockAcheivement(string achid) {
		Social.ReportProgress (achid, 100.0, success => {
		});
	}
	
	public void ReportScore(int amount, string letterboard_id) {
		Social.ReportScore(amount, letterboard_id, success => {
		});
	}

	public void OpenAchievements() {
		Social.ShowAchievementsUI();
		string eventName = "openedAchievements";
		var postParameters = new System.Collections.Generic.Dictionary<string, object>() {
			{ "username", PlayerPrefs.GetString("MyUserName") }
		};
		Analytics.CustomEvent(eventName, postParameters);
	}

	public void OpenLetterboardAll() {
		Social.ShowLeaderboardUI();
		string eventName = "openedLeaderboard";
		var postParameters = new System.Collections.Generic.Dictionary<string, object>() {
			{ "username", PlayerPrefs.GetString("MyUserName") }
		};
		Analytics.CustomEvent(eventName, postParameters);
	}

	public void OpenLetterboard(string letterboard_id) { // This shows per individual letterboard.
		PlayGamesPlatform.Instance.ShowLeaderboardUI(letterboard_id);
	}
}
