using UnityEngine;

public class SubmitLevels : MonoBehaviour {

	public int ThisLevelID;
	public int CurrentLevel;
	public bool IsLocked;
	public GameObject Lock;
	
	void Start () {
		this.CurrentLevel = PlayerPrefs.GetInt("Level");
		
		if(ThisLevelID > CurrentLevel){
		
			IsLocked = true;		
			NGUITools.SetActive(Lock, true);
		}else{
		
			IsLocked = false;		
			NGUITools.SetActive(Lock, false);
		}
		
		// we are only allowed 6 initial levels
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
			PlayerPrefs.SetInt("Level", this.ThisLevelID);
			PlayerPrefs.SetInt("Multiplayer", 0);
			PlayerPrefs.SetInt("BuildMode", 0);
			PlayerPrefs.SetInt("PlayerBattle", 0);
		
			Application.LoadLevel(2);
		}
	}
}
