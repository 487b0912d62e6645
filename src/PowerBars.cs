/*
 * Drives the in-game HUD for one player. Each physics step, FixedUpdate resizes the health and
 * power bars from CurrentHealth and CurrentPower and shows the stored money, while AddPower and
 * SubPower let other components change power. From ten seconds after Start, CheckIfWon polls every
 * three seconds for a destroyed main tower and calls Win or Lost. Those two share the
 * AlreadyWonLost flag, so the result window, coin award, points requests and analytics event run
 * once. Both end paths finish with BackToLevels, which leaves the Photon room and loads scene 0
 * after seven seconds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class PowerBars : MonoBehaviour
{
    public GameObject TotalHealthBar;
    public GameObject CurrentHealthBar;
    /// <summary>
    /// Full width of the health bar sprite, read once in Start; FixedUpdate scales the current bar
    /// against this cached value.
    /// </summary>
    public float TotalHeathWidth;

    public GameObject TotalPowerBar;
    public GameObject CurrentPowerBar;
    public float TotalPowerBarWidth;
    /// <summary>
    /// Drawn directly as a pixel width, clamped in FixedUpdate to the full power bar width minus
    /// 14.
    /// </summary>
    public int CurrentPower;

	public GameObject WinLoseWindow;
	public UILabel Title;
	public UILabel Desc;
	public GameObject Stars;
	public GameObject MyMoneyLabel;
	
	public int CurrentHealth;
	public int MyMoney;
	
	public int CurrentLevel;
	bool IsShowingWin = false;
	
	public GameObject TotalCoinsTab;
	public GameObject NewCoinsTab;
	/// <summary>
	/// Set once points requests are sent, so a match posts its coin transfer at most once.
	/// </summary>
	bool AlreadyPointed = false;
	/// <summary>
	/// Shared by Win and Lost: the first of them to run sets it, and after that both do nothing.
	/// </summary>
	bool AlreadyWonLost = false;
	/// <summary>
	/// Keeps FixedUpdate from reporting a loss again on later steps while health stays at zero or
	/// below.
	/// </summary>
	bool AlreadySentLost = false;
	
    void Start()
    {
		CurrentLevel = PlayerPrefs.GetInt("Level");
    	CurrentHealth = 100;
        CurrentPower = 50;
        TotalHeathWidth = TotalHealthBar.GetComponent<UI2DSprite>().localSize.x;
        TotalPowerBarWidth = TotalPowerBar.GetComponent<UI2DSprite>().localSize.x;
        MyMoneyLabel.GetComponent<UILabel>().text = "0";
		NGUITools.SetActive(WinLoseWindow,false);
		
		int getcoins = PlayerPrefs.GetInt("Coins");
		TotalCoinsTab.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty + getcoins; 
       
    		
    	// In build mode the camera is zoomed to 6 through MasterGUI before play starts.
    	if( PlayerPrefs.GetInt("BuildMode") == 1 ){
    		GetComponent<MasterGUI>().ZoomAmount = 6;
    		GetComponent<MasterGUI>().ZoomFunction();
    	}
    	
    	// First check after 10 seconds, then every 3 seconds for the rest of the scene.
    	InvokeRepeating("CheckIfWon",10.0f,3.0f);
		
    }
    
    
    public void AddPower(int amount){
        CurrentPower = CurrentPower + amount;
    }
    
    
    public void SubPower(int amount){
        CurrentPower = CurrentPower - amount;
    }
    
    void CheckIfWon(){
		GameObject[] AllObjects = GameObject.FindGameObjectsWithTag("UserObject");
		foreach (GameObject myobject in AllObjects)
		{
			// Only spawned main towers count. A tower at zero health that the local player does
			// not own means a win; the player's own tower means a loss.
			if( myobject.name == "maintower(Clone)" ){
				int itotalhealth = myobject.GetComponent<Health>().TotalHealth;
				bool iowner = myobject.GetComponent<Health>().IsOwner;
				
				if( itotalhealth <= 0 && iowner == false ){
					Win();
					AlreadyWonLost = true;
				}
				else if( itotalhealth <= 0 && iowner == true ){
					Lost();
					AlreadyWonLost = true;
				}
				
			}
			
			
		}
		
    }
    
    
    /// <summary>
    /// Called when players leave; the win fires only when exactly one player is left in the room.
    /// </summary>
    public void LastPlayerWin(){
    	float pc = PhotonNetwork.room.playerCount;
    	if( pc == 1.0f ){
    		IsShowingWin = true;
    		Win();
    	}
    }
    
    /// <summary>
    /// Posts a signed coin change for one user id together with this device's identifier. With
    /// setpref true, the reply refreshes the locally stored coins, wins and losses.
    /// </summary>
    public void PointsRequest(int userid, int amount, bool setpref = false)
	{
		string iDeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		string URL = "https://www.game-server.example/points.php";
		
		WWWForm form = new WWWForm();
		form.AddField("userid", userid);
		form.AddField("device", iDeviceUniqueIdentifier);			
		form.AddField("amount", amount);   	
		
		WWW wwwform = new WWW(URL,form);  
		
		StartCoroutine(DoPointsRequest(wwwform,setpref));  

  
	}
    
    
    /// <summary>
    /// Waits for the request to finish. On success it logs the body and, if asked, copies the JSON
    /// fields coins, win and lost into PlayerPrefs; errors are only logged.
    /// </summary>
    private IEnumerator DoPointsRequest(WWW wwwform,bool setpref = false)
	{
		yield return wwwform;
		if (wwwform.error == null)
		{
			Debug.Log("points www: "+ wwwform.data);
			
			if( setpref == true ){
				var N = JSON.Parse(wwwform.data);
				int coins = N["coins"].AsInt;
				int wins = N["win"].AsInt;
				int losses = N["lost"].AsInt;
				
				PlayerPrefs.SetInt("Coins", coins);
				PlayerPrefs.SetInt("PlayerWins", wins);
				PlayerPrefs.SetInt("PlayerLosses", losses);
			}
		}
		else{
			Debug.Log("points www error: "+ wwwform.error);
		}
    }
    
    
	public void Lost()
    {
    	
    	if( AlreadyWonLost == false ){
			AlreadyWonLost = true;
    	
			NGUITools.SetActive(WinLoseWindow,true);
			NGUITools.SetActive(Stars,false);
			// Every MasterGUI menu is hidden, so only the result window is left on screen.
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().BuildingMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AmmoMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AirCraftMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AircraftFlightMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonShootMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().ConfirmExitMenu,false);
			Title.text = Localization.Get("FailedText");
			Title.color = Color.red;
			Desc.text = Localization.Get("FailedDesc");
			int CurrentLev = PlayerPrefs.GetInt("Level");
				
			NGUITools.SetActive(NewCoinsTab,true);
			NGUITools.SetActive(TotalCoinsTab,true);
			
			int wincoinamount = WinCoinAmount();
			// In a player battle, coins move from this player to the opponent. Example: an amount
			// of 9 sends +9 for the opponent's id and -9 for this user, with setpref true so the
			// local totals are refreshed from the reply.
			if( AlreadyPointed == false && PlayerPrefs.GetInt("PlayerBattle") != 0 ){
				AlreadyPointed = true;
				PointsRequest(PlayerPrefs.GetInt("PlayerBattle"),wincoinamount,false);
				PointsRequest(PlayerPrefs.GetInt("UserID"),((wincoinamount)*-1),true);
				PlayerPrefs.SetString("NotificationTitle","you were destroyed!");
				PlayerPrefs.SetString("NotificationDesc","Enemy took "+wincoinamount+" coins from you!");
			}
			
			// Single-player levels only set the notification text; no coin request is made here.
			if( PlayerPrefs.GetInt("Multiplayer") == 0 && PlayerPrefs.GetInt("PlayerBattle") == 0 ){
				PlayerPrefs.SetString("NotificationTitle","Level "+CurrentLevel+" Failed");
				PlayerPrefs.SetString("NotificationDesc","You lost "+wincoinamount+" coins!");
			}
			
			UnityEngine.Analytics.Analytics.CustomEvent("playerLost", new Dictionary<string, object>
			{
				{ "user", PlayerPrefs.GetString("MyUserName") },
				{ "level", CurrentLev },
			});
						
			NewCoinsTab.transform.GetChild(1).GetComponent<UILabel>().text = "-"+wincoinamount;
			// Shows the stored coin total, which may not yet reflect the asynchronous points
			// reply.
			TotalCoinsTab.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty + PlayerPrefs.GetInt("Coins");
			Debug.Log("user lost: "+ wincoinamount);
			
			StartCoroutine(BackToLevels());
		}
    }
    
    /// <summary>
    /// Builds the coin reward from a base tied to objects built, plus a speed bonus from minutes
    /// since level load once at least 3 objects exist. Example: 7 objects in 1.2 minutes gives a
    /// base of 4 plus 10, so 14. Above 15 objects the base is the count itself, clamped at 25.
    /// </summary>
    int WinCoinAmount(){
    	
    	float min;
        min = Time.timeSinceLevelLoad/60; // minutes passed since the level was loaded
		
    	int TotalObjects = GetComponent<MasterGUI>().TotalObjectsBuilt;
    	int FinalCoinAmount = 0;
    	// Counts of 0 to 2 give 1 coin with no bonus, because the bonus below needs 3 or more
    	// objects.
    	if( TotalObjects <= 2 ){ FinalCoinAmount = 1; }
    	else if( TotalObjects <= 4 ){ FinalCoinAmount = 2; }
    	else if( TotalObjects <= 6 ){ FinalCoinAmount = 3; }
    	else if( TotalObjects <= 8 ){ FinalCoinAmount = 4; }
    	else if( TotalObjects <= 10 ){ FinalCoinAmount = 5; }
    	else if( TotalObjects <= 12 ){ FinalCoinAmount = 6; }
    	else if( TotalObjects <= 13 ){ FinalCoinAmount = 7; }
    	else if( TotalObjects <= 15 ){ FinalCoinAmount = 8; }
    	else{ FinalCoinAmount = Mathf.Clamp(TotalObjects, 0, 25); };
		
		if( TotalObjects >= 3 ){
	        if (min <= 0.50f) {
	        	FinalCoinAmount = FinalCoinAmount + 12;
	        }
	        else if (min <= 1) {
	        	FinalCoinAmount = FinalCoinAmount + 11;
	        }
	        else if (min <= 1.25) {
	        	FinalCoinAmount = FinalCoinAmount + 10;
	        }
	        else if (min <= 1.75) {
	        	FinalCoinAmount = FinalCoinAmount + 9;
	        }
	        else if (min <= 2) {
	        	FinalCoinAmount = FinalCoinAmount + 8;
	        }
	        else if (min <= 2.5) {
	        	FinalCoinAmount = FinalCoinAmount + 7;
	        }
	        else if (min <= 3) {
	        	FinalCoinAmount = FinalCoinAmount + 6;
	        }
	        else if (min <= 4) {
	        	FinalCoinAmount = FinalCoinAmount + 5;
	        }
	        else if (min <= 5) {
	            FinalCoinAmount = FinalCoinAmount + 3;
	        }
	        else{
	        	FinalCoinAmount = FinalCoinAmount + 3;
	        }
	    }
	        
        return FinalCoinAmount;
    }
    
    
    
    public void Win()
    {
    	if( AlreadyWonLost == false ){
			AlreadyWonLost = true;
    		
			NGUITools.SetActive(WinLoseWindow,true);
			NGUITools.SetActive(Stars,true);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().BuildingMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AmmoMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AirCraftMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AircraftFlightMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonShootMenu,false);
			NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().ConfirmExitMenu,false);
			Title.text = Localization.Get("WinText");
			Title.color = Color.yellow;
			Desc.text = Localization.Get("WinDesc");
			
			int getcoins = PlayerPrefs.GetInt("Coins");
			
			int wincoinamount = WinCoinAmount();
			int wintotalcoins = getcoins + wincoinamount;
			
			// Only single-player levels advance the saved level by one. The notification uses the
			// level number before the increment.
			if( PlayerPrefs.GetInt("Multiplayer") == 0 && PlayerPrefs.GetInt("PlayerBattle") == 0 ){
				int newlevel = CurrentLevel+1;
				PlayerPrefs.SetInt("Level",(newlevel));
				PlayerPrefs.SetString("NotificationTitle","Level "+CurrentLevel+" Complete");
				PlayerPrefs.SetString("NotificationDesc","You won "+wincoinamount+" coins!");
			}
			
			// Mirror of the loss case: this user gains the amount and refreshes stored coins from
			// the reply, while the opponent loses it.
			if( AlreadyPointed == false && PlayerPrefs.GetInt("PlayerBattle") != 0 ){
				AlreadyPointed = true;
				PointsRequest(PlayerPrefs.GetInt("UserID"),wincoinamount,true);
				PointsRequest(PlayerPrefs.GetInt("PlayerBattle"),((wincoinamount)*-1));
				PlayerPrefs.SetString("NotificationTitle","you defeated the enemy!");
				PlayerPrefs.SetString("NotificationDesc","You took "+wincoinamount+" coins from them!");
			}
			
			NewCoinsTab.transform.GetChild(1).GetComponent<UILabel>().text = "+"+wincoinamount;
			// The total is computed locally from the stored coins plus the reward, not from the
			// server reply.
			TotalCoinsTab.transform.GetChild(0).GetComponent<UILabel>().text = "+" + wintotalcoins;
			
			UnityEngine.Analytics.Analytics.CustomEvent("playerWon", new Dictionary<string, object>
			{
				{ "user", PlayerPrefs.GetString("MyUserName") },
				{ "level", CurrentLevel },
			});
			
			Debug.Log("user won: "+ wincoinamount);
			StartCoroutine(BackToLevels());
		}
		
    }
    
    /// <summary>
    /// Keeps the result window on screen for 7 seconds, then leaves the Photon room and returns to
    /// scene 0.
    /// </summary>
    IEnumerator BackToLevels(){
    	yield return new WaitForSeconds(7);
    	PhotonNetwork.LeaveRoom();
        Application.LoadLevel(0);
    }
    

    void FixedUpdate() {
    	
        // Health acts as a percentage of the bar width, less a 14-pixel margin. Example: health 50
        // on a 300-wide bar gives 0.5*300-14 = 136.
        float TotalHealthWidthInPix = CurrentHealth * 0.01f * TotalHeathWidth - 14.0f;
        MyMoney = PlayerPrefs.GetInt("Money");
        
        // Power is used as a pixel count, so 50 power draws a 50-pixel bar until it reaches the
        // full width minus 14.
        float CurrentPowerClamped = Mathf.Clamp(CurrentPower,0,TotalPowerBarWidth-14);
        
        CurrentPowerBar.GetComponent<UI2DSprite>().width = (int)CurrentPowerClamped;
        CurrentHealthBar.GetComponent<UI2DSprite>().width = (int)TotalHealthWidthInPix;
        MyMoneyLabel.GetComponent<UILabel>().text = string.Empty + MyMoney;
        
        
        // Below 40 health the full bar's colour tween runs as a warning; at 40 or more it is
        // stopped.
        if( CurrentHealth < 40 ){
        	TotalHealthBar.GetComponent<TweenColor>().enabled = true;
        }else if( CurrentHealth >= 40 ){
        	TotalHealthBar.GetComponent<TweenColor>().enabled = false;
        }
        
        // In a Photon room, the loss goes to all clients as a UserLost RPC through the chat
        // object's PhotonView. Offline, Lost runs locally instead.
        if( CurrentHealth <= 0 && AlreadySentLost == false ){
        	AlreadySentLost = true;
        	
        	if( PhotonNetwork.inRoom == true ){
	        	GameObject InGameChat = GameObject.Find("InRoomChat");
				InGameChat.GetComponent<PhotonView>().RPC("UserLost",PhotonTargets.All);
			}
			else{
				Lost();
			}
        }
    }
    
    void onApplicationQuit(){
	if( PhotonNetwork.inRoom == true ){
		}
	}
	
	void onApplicationPause(){
	if( PhotonNetwork.inRoom == true ){
		}
	}
    
    
    
}
