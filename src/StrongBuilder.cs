/*
 * Loads stronghold layouts from the game server and instantiates each saved object at an x offset
 * from a capital tower. In build mode it fetches the player's own layout. In a battle against
 * another player it spawns an enemy tower, fetches that player's layout, and gives the spawned
 * weapons AI. EnemyCapital is the anchor BuildObject positions against, so it must be set before
 * any layout is built. Saving reverses this: owned objects become offsets from the player's
 * capital, are serialized to JSON and posted back.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class StrongBuilder : MonoBehaviour {
	
	public GameObject SavedLabel;
	public GameObject SaveButton;
	public GameObject ResetButton;
	/// <summary>
	/// This is the anchor for BuildObject. It is set in Start for battles, or in
	/// BuildObjArrayFromJson when no opponent is set.
	/// </summary>
	public GameObject EnemyCapital;
	
	public int ShootingAccuracyLevel = 1;
	public int BuildingCostLevel = 1;
	public int PowerIncreaseLevel = 1;
	public int MoneyIncreaseLevel = 1;
	
	/// <summary>
	/// Filled by SaveMyObjects as comma-prefixed entries with no enclosing brackets, for example
	/// ",{...},{...}"; it is empty when nothing is owned.
	/// </summary>
	public string jsonedLayout = "";

	void  Start () {

		// Nothing is fetched or toggled in the splash scene.
		if(SceneManagerHelper.ActiveSceneName != "splash")
		{

			if(PlayerPrefs.GetInt("BuildMode")==1)
			{
				string url = "http://game-server.example/layout.php";
		
				// create form
				WWWForm form = new WWWForm();
					form.AddField("userid", PlayerPrefs.GetInt("UserID"));
			
				WWW wwwform = new WWW(url, form);	
				StartCoroutine(BuildObjArray(wwwform));
			
				NGUITools.SetActive(this.SaveButton, true);
				NGUITools.SetActive(this.ResetButton, true);
				NGUITools.SetActive(this.SavedLabel, false);
			}
			else
			{ 
				NGUITools.SetActive(this.SaveButton, false);
				NGUITools.SetActive(this.ResetButton, false);
				NGUITools.SetActive(this.SavedLabel, false);
			}
			
			// if this is just a match, battle mode
			if(PlayerPrefs.GetInt("PlayerBattle")!=0 && PlayerPrefs.GetInt("BuildMode")==0)
			{
				
				// create prefab of tower
				EnemyCapital = Instantiate(Resources.Load("maintower")) as GameObject;
				// The enemy tower is placed at a fixed x of 310 before FetchUserLayout, so the
				// layout has an anchor when it is built.
				EnemyCapital.transform.position = new Vector3(310f,6f,0f);
				EnemyCapital.tag = "UserObject";
		
		
				// add new objects from database to enemy stronghold
				Camera.main.GetComponent<TweenEnemy>().EnemyTower = EnemyCapital;
				Camera.main.GetComponent<TweenEnemy>().MyTower    = UnityEngine.GameObject.Find("UI Root").GetComponent<MasterGUI>().MyCapitalTower;
				Camera.main.GetComponent<TweenEnemy>().StartTween();
			
				gameObject.AddComponent<PlayerAI>();
			
				this.FetchUserLayout();
			}
		}

	}	

	/// <summary>
	/// The opponent's id from PlayerBattle is sent as userid, so this loads the opponent's layout
	/// rather than the player's.
	/// </summary>
	public void FetchUserLayout() {
		
		string url = "http://game-server.example/layout.php";
		
		// create form
		WWWForm form = new WWWForm();
			form.AddField("userid", PlayerPrefs.GetInt("PlayerBattle"));
		
		WWW wwwform = new WWW(url, form);	
		StartCoroutine(BuildObjArray(wwwform));
	}


	/// <summary>
	/// On a request error, MasterGUI on the same object sends the player home.
	/// </summary>
	IEnumerator BuildObjArray(WWW wwwform){

		yield return wwwform;
		
		if (wwwform.error == null){
			
			Debug.Log("got it: "+wwwform.data);
			this.BuildObjArrayFromJson(wwwform.data);
			
		}else{
			
			Debug.Log(wwwform.error);
			GetComponent<MasterGUI>().GoHome();
		}
		
	}

	/// <summary>
	/// When no opponent is set, the player's own capital becomes the anchor and is given to the
	/// camera tween as both ends.
	/// </summary>
	public void BuildObjArrayFromJson(string jsondata){
		
		bool isOwner = false;
		
		// if this is a match
		if(SceneManagerHelper.ActiveSceneName != "splash" && PlayerPrefs.GetInt("PlayerBattle")==0)
		{
			EnemyCapital = GetComponent<MasterGUI>().MyCapitalTower;
			
			// add new objects from database to enemy stronghold
			Camera.main.GetComponent<TweenEnemy>().EnemyTower = EnemyCapital;
			Camera.main.GetComponent<TweenEnemy>().MyTower    = EnemyCapital;
			Camera.main.GetComponent<TweenEnemy>().StartTween();
		}
		
		
		var N = SimpleJSON.JSON.Parse(jsondata);	
		SimpleJSON.JSONArray layout  = N ["layout"].AsArray;
		
		ShootingAccuracyLevel = N ["research_accuracy"].AsInt;
		BuildingCostLevel 	  = N ["research_building"].AsInt;
		PowerIncreaseLevel 	  = N ["research_power"].AsInt;
		MoneyIncreaseLevel 	  = N ["research_money"].AsInt;

		// Objects count as owned only in build mode with no opponent.
		if(PlayerPrefs.GetInt("PlayerBattle")==0 && PlayerPrefs.GetInt("BuildMode")==1)
		{
			isOwner = true;
		}else{
			isOwner = false;
		}
		
		if (layout != null) {
			
			for(int i =0; i <= layout.Count; i++){
			
				string theObject = layout[i]["object"].Value;
				string x = layout[i]["x"].Value;
				string y = layout[i]["y"].Value;
				
				// Entries with an empty object name are skipped.
				if(theObject != "")
				{
					this.BuildObject(theObject, x, y, isOwner);
				}
			}	
		}
	}


	/// <summary>
	/// Coordinates are parsed with the invariant culture, matching how SaveMyObjects writes them. A
	/// failed parse leaves the value at 0.
	/// </summary>
	public void BuildObject(string name, string x, string y, bool owner){
	
		float fx; 
		if(float.TryParse(x, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fx)){
			fx = fx;
		}
		
		float fy; 
		if(float.TryParse(y, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fy)){
			fy = fy;
		}

		// build from user-saved layout; another player's layout is mirrored to face me
		GameObject _rock; 
		// Owned objects sit at capital.x - fx, and others at capital.x + fx. For example, a saved
		// x of 20 with the own capital at 100 reloads at 80. In a battle with the enemy tower at
		// 310, it appears at 330, mirrored.
		Vector3 myLoc = new Vector3(EnemyCapital.transform.position.x+(owner ? -fx : fx),fy,0);
		// The name must match a prefab under Resources.
		_rock = Instantiate(Resources.Load(name)) as GameObject;
		_rock.tag = "UserObject";
		_rock.transform.position = myLoc;
		
		// IsOwner is what ResetLayout and SaveMyObjects select on. Names other than the listed
		// weapons get no AI setup.
		if(owner){
			_rock.GetComponent<Health>().IsOwner = true;
		}else{
			// add the AI Controllers
			if(name=="Cannon") { _rock.GetComponent<Cannon>().AiCannon = true; _rock.AddComponent<AiCannon>(); }
			else if(name=="TallCannon") { _rock.GetComponent<Cannon>().AiCannon = true; _rock.AddComponent<AiCannon>(); }
			else if(name=="Laser") { _rock.GetComponent<Laser>().IsAI = true; }
			else if(name=="Missile") 
			{ 
				_rock.GetComponent<Missile>().isAI=true; 
				_rock.AddComponent<MissileAI>(); 
			}
			else if(name=="Missile2") 
			{ 
				_rock.GetComponent<Missile>().isAI=true; 
				_rock.AddComponent<MissileAI>(); 
			}
			else if(name=="AntiAirCannon") 
			{ 
				_rock.GetComponent<AntiAirCannon>().isAI=true; 
			}
		}
	}
	
	public void ResetLayout(){
		
		GameObject[] builds = GameObject.FindGameObjectsWithTag("UserObject");
		foreach (GameObject build in builds) {	
			
			Health health = build.GetComponent<Health>();
			// Instantiate appends "(Clone)", so it is stripped to get the prefab name; the capital
			// tower is never removed.
			string obj = build.name.Replace("(Clone)", "");
			if(health != null && health.IsOwner && obj!="maintower"){
				Object.Destroy(build);
			}	
		}	
	}	
	
	public void SaveMyObjects(){
		
		this.jsonedLayout = "";
		
		GameObject[] builds = GameObject.FindGameObjectsWithTag("UserObject");
		foreach (GameObject build in builds) {	
			
			Health health = build.GetComponent<Health>();
			if(health != null && health.IsOwner){
				
				string obj = build.name.Replace("(Clone)", "");
				// The stored x is capital.x - object.x, the inverse of BuildObject's owner branch.
				// The y is saved 0.1 higher.
				float myX = GetComponent<MasterGUI>().MyCapitalTower.transform.position.x - build.transform.position.x;
				if(obj != "maintower"){
					jsonedLayout += ",{\"object\": \""+obj+"\", \"x\": \""+myX.ToString(CultureInfo.InvariantCulture)+"\", \"y\": \""+(build.transform.position.y+0.1f).ToString(CultureInfo.InvariantCulture)+"\"}";
				}
			}
		}
		
		SendNewLayout();
	}

	/// <summary>
	/// The saved label is hidden and its tween reset while the request runs; DoUpdateLayout shows
	/// it again only on success.
	/// </summary>
	void SendNewLayout(){
		
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		string url = "https://game-server.example/update-layout.php";
			
		// create form
		WWWForm form = new WWWForm();
			form.AddField("json", jsonedLayout);
			form.AddField("userid", PlayerPrefs.GetInt("UserID"));
			form.AddField("device", deviceId);
		
		WWW www = new WWW(url, form);
	
		SavedLabel.GetComponent<TweenColor>().ResetToBeginning();
		SavedLabel.GetComponent<TweenColor>().Play();
		NGUITools.SetActive(this.SavedLabel, false);

		StartCoroutine(DoUpdateLayout(www));
	}

	IEnumerator DoUpdateLayout(WWW wwwform){
		
		yield return wwwform;
		
		if (wwwform.error == null){
			NGUITools.SetActive(this.SavedLabel, true);
			this.SavedLabel.GetComponent<TweenColor>().enabled = true;	
		}
	}
}
