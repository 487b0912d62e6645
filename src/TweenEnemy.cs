using UnityEngine;

public class TweenEnemy : MonoBehaviour
{
	//setting variables of both main towers and camera
	public GameObject EnemyTower;
	public GameObject MyTower;
	public Camera thisCamera;
	public TweenPosition thisTweenPosition;
	public TweenOrthoSize thisTweenOrtho;

	private MasterGUI uiRoot;

	public GameObject BattleAvatarArea;
	public GameObject LevelLabelArea;

	int buildMode;

	public string FightingUsername;

	// Use this for initialization
	void Start ()
	{
		NGUITools.SetActive(LevelLabelArea, false);
		int playerID = PlayerPrefs.GetInt ("PlayerBattle");
		buildMode = PlayerPrefs.GetInt("BuildMode");
		FightingUsername = PlayerPrefs.GetString("BattlePlayerName");

		// A saved id of 0 or build mode 1 means there is no opponent to show, so the avatar panel
		// is hidden.
		if(playerID != 0 && buildMode != 1){
			// Child 2 is expected to hold the DownloadTexture and child 3 the name label;
			// reordering the avatar panel's children breaks this.
			BattleAvatarArea.transform.GetChild (2).GetComponent<DownloadTexture> ().url = playerID.ToString () + ".jpg";
			BattleAvatarArea.transform.GetChild (2).GetComponent<DownloadTexture>().UserID = "" + playerID;					
			BattleAvatarArea.transform.GetChild (3).GetComponent<UILabel>().text = FightingUsername;		

		}else
			NGUITools.SetActive(BattleAvatarArea, false);
	}

	/// <summary>
	/// A battle counts as single player only when an AI1 to AI5 component sits on UI Root; any one
	/// of them is enough.
	/// </summary>
	bool IsSinglePlayer(){
		GameObject root = GameObject.Find ("UI Root");
		AI1 a1 = root.GetComponent<AI1>();
		AI2 a2 = root.GetComponent<AI2>();
		AI3 a3 = root.GetComponent<AI3>();
		AI4 a4 = root.GetComponent<AI4>();
		AI5 a5 = root.GetComponent<AI5>();

		if(a1 == null && a2 == null && a3 == null && a4 == null && a5 == null){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only build mode 0 plays the intro; any other value skips the tweens and hands control
	/// straight to the player.
	/// </summary>
	public void StartTween()
	{
		//start tween
		uiRoot = GameObject.Find("UI Root").GetComponent<MasterGUI>();
		//disables all movements and touching inputs for camera so that player cant navigate camera while tween is working
		if(buildMode == 0)
		{
		// Input stays off until FinishedTween turns it back on, so that method must be hooked to
		// the tween's finish event or the camera stays locked.
		GetComponent<Movements>().CanMove = false;
		GetComponent<CameraPinchZoom>().IsEnabled = false;
		GetComponent<CameraShake>().ifCanRun = false;
		//stes start position variables of camera
	transform.position = new Vector3((EnemyTower.transform.position.x), 15.5f, thisCamera.transform.position.z);
	// This must match the zoom tween's starting size below, or the first frame jumps before the
	// tween begins.
	thisCamera.orthographicSize = 90.0f;
	
	//sets up tween to point from enemy towerto back to player tower, starting off as position x at 15.5 and ending at 4(moves down)
	thisTweenPosition.from = thisCamera.transform.position;
	// The camera keeps its own z so only x and y are tweened, from the enemy tower at height 15.5
	// down to the player tower at height 4.
	thisTweenPosition.to = new Vector3(MyTower.transform.position.x, 4f, thisCamera.transform.position.z);
	//sets arguts for both position tween and zoom tween
	thisTweenOrtho.from = 90.0f;
	thisTweenOrtho.to = 40.0f;
	//make sure both tweens are active
	thisTweenPosition.enabled = true;
	thisTweenOrtho.enabled = true;
	//resets tween onto the loaded camera
	thisTweenPosition.ResetToBeginning ();
	thisTweenOrtho.ResetToBeginning ();
	//starts both tweens
	thisTweenPosition.Play ();
	thisTweenOrtho .Play ();

	if (IsSinglePlayer ()){
		NGUITools.SetActive(BattleAvatarArea, false);
		NGUITools.SetActive(LevelLabelArea, true);
		
		// CurrentLevel is read only in single player, where the level label takes the avatar's
		// place.
		int currentLevel = GameObject.Find("UI Root").GetComponent<PowerBars>().CurrentLevel;
		
		LevelLabelArea.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("Level") + " " + currentLevel;
	} else {
		NGUITools.SetActive(BattleAvatarArea, true);
		NGUITools.SetActive(LevelLabelArea, false);
	}	
		}
		else
		{
			// The tweens are turned off here so they cannot move the camera away from the player
			// tower afterwards.
			thisTweenPosition.enabled = false;
			thisTweenOrtho.enabled = false;
		GetComponent<Movements> ().CanMove = true;
		GetComponent<CameraPinchZoom> ().IsEnabled = true;
		GetComponent<CameraShake>().ifCanRun = true;
		transform.position = new Vector3((MyTower.transform.position.x), 15.5f, thisCamera.transform.position.z);
		// uiRoot is set at the top of StartTween, so this branch and FinishedTween can use it;
		// calling FinishedTween before StartTween would find it null.
		uiRoot.ZoomAmount = 6;
		uiRoot.ZoomFunction();
		}
	}

	public void FinishedTween()
	{
		//when tween is finished, set movements to true, that way camera can be navigated and the tween wont interupt player activity again
		GetComponent<Movements>().CanMove = true;
		GetComponent<CameraPinchZoom>().IsEnabled = true;
		GetComponent<CameraShake>().ifCanRun = true;
		
		uiRoot.ZoomAmount = 3;
		uiRoot.ZoomFunction();
	}
}
