using UnityEngine;

public class SubmitLevels : MonoBehaviour {

	public int ThisLevelID;
	public int CurrentLevel;
	public bool IsLocked;
	public GameObject Lock;
	
	void Start () {
		// The larger of the last level played and the furthest level reached decides what is open.
		this.CurrentLevel = System.Math.Max(PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("MaxLevel"));
		
		if(ThisLevelID > CurrentLevel){
		
			IsLocked = true;		
			NGUITools.SetActive(Lock, true);
		}else{
		
			IsLocked = false;		
			NGUITools.SetActive(Lock, false);
		}
		
		// we are only allowed 5 initial levels (AI1 to AI5)
		if(ThisLevelID >= 6){

			IsLocked = true;		
			NGUITools.SetActive(Lock, true);
		}
		
		// set level 1 unlocked regardless
		if(ThisLevelID == 1){

			IsLocked = false;		
			NGUITools.SetActive(Lock, false);
		}
		
	}
	
	public void HitLevel () {

		if(!IsLocked)
		{
			// the battle reads "Level" as the level played, so the furthest level reached is kept apart
			PlayerPrefs.SetInt("MaxLevel", this.CurrentLevel);
			PlayerPrefs.SetInt("Level", this.ThisLevelID);
			// Clearing these flags makes the loaded scene run a plain AI level instead of a build
			// or player battle.
			PlayerPrefs.SetInt("Multiplayer", 0);
			PlayerPrefs.SetInt("BuildMode", 0);
			PlayerPrefs.SetInt("PlayerBattle", 0);
		
			Application.LoadLevel(2);
		}
	}
}
