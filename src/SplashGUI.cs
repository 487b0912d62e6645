using UnityEngine;

//Attached to: UI Root of the menu scene

//Switches the menu between the login view and the main view, and starts the battles the menu offers
//besides the levels: building my stronghold, battling another player's stronghold and the tutorial
public class SplashGUI : MonoBehaviour {

	public string Version = "1.0";
	public GameObject LoginView;
	public GameObject MainView;
	public GameObject SetPasswordArea;

	void Start () {
		// back from the tutorial: the levels open are those open before it
		if (PlayerPrefs.GetInt("Level") >= 9999) PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("LevelBeforeTutorial"));
		bool loggedIn = PlayerPrefs.GetInt("Authenticated") != 0;
		NGUITools.SetActive(LoginView, !loggedIn);
		NGUITools.SetActive(MainView, loggedIn);
	}

	public void LoginSuccess() {
		NGUITools.SetActive(LoginView, false);
		NGUITools.SetActive(MainView, true);
	}

	public void HideSetPasswordArea() {
		NGUITools.SetActive(SetPasswordArea, false);
	}

	public void BuildStronghold() {
		StartBattle(0, 1);
	}

	public void BattlePlayer(int userid, string username) {
		PlayerPrefs.SetString("BattlePlayerName", username);
		StartBattle(userid, 0);
	}

	public void StartTutorial() {
		PlayerPrefs.SetInt("LevelBeforeTutorial", PlayerPrefs.GetInt("Level"));
		PlayerPrefs.SetInt("Level", 9999);
		StartBattle(0, 0);
	}

	void StartBattle(int playerBattle, int buildMode) {
		PlayerPrefs.SetInt("Multiplayer", 0);
		PlayerPrefs.SetInt("PlayerBattle", playerBattle);
		PlayerPrefs.SetInt("BuildMode", buildMode);
		Application.LoadLevel(2);
	}
}
