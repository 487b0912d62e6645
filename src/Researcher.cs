/*
 * Builds a grid of four research upgrade blocks from levels kept in PlayerPrefs, prices each one,
 * counts how many the stored coin total covers, and shows that count on a notification badge.
 * Purchases are posted to the game server. A coroutine then writes the returned level and coin
 * total into PlayerPrefs, the level fields, the coin labels and the block in clickedResearch. The
 * price, level and bar-width helpers all read the four shared level fields, so they must be
 * refreshed before the helpers are called. DeleteAll and RefreshAll also clear and refill the
 * grids of the FetchStrongholds component on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Researcher : MonoBehaviour {

	public GameObject ResearchGrid;
	/// <summary>
	/// The block that a purchase response updates; it is dereferenced without a check, so it must
	/// be assigned before the response arrives.
	/// </summary>
	public GameObject clickedResearch;
	public GameObject researchNotification;

	public UILabel coinLabel;
	public UILabel coinLabel2;

	public List<string> researches = new List<string>();
	/// <summary>
	/// These start at 1, but UpdateResearchPrefs overwrites them, and an unsaved key reads as 0.
	/// </summary>
	public int ShootingAccuracyLevel = 1;
	public int BuildingCostLevel = 1;
	public int PowerIncreaseLevel = 1;
	public int MoneyIncreaseLevel = 1;

	/// <summary>
	/// The number of blocks whose price alone is within the stored coins, recomputed by each
	/// GenerateGrid call.
	/// </summary>
	public int AmountAblePurchase;

	void  Start () {
		NGUITools.SetActive(researchNotification,false);
	}
	
	public void GenerateGrid () {
		// Coins are read once, and each price is compared against that same total. For example,
		// with 60 coins and all levels at 1, the prices 85, 75, 55 and 35 give a count of 2.
		int coins = PlayerPrefs.GetInt("Coins");	
		AmountAblePurchase = 0;

		// get the levels of the research 
		UpdateResearchPrefs();

		// The list is cleared first, so repeated calls do not duplicate entries. Old grid children
		// are not removed here; DeleteAll does that.
		researches.Clear();
		researches.Add("money_increase");
		researches.Add("shooting_accuracy");
		researches.Add("building_cost");
		researches.Add("power_required");

		int index = 0;
		foreach(string research in researches)
		{
			// The index is incremented before it is used, so the blocks are named 1ResearchBlock
			// to 4ResearchBlock in list order.
			index++;
			GameObject myPrefab = Resources.Load("ResearchBlock") as GameObject;
	
			// add to the Grid
			GameObject block = NGUITools.AddChild(ResearchGrid, myPrefab);
			block.tag = "UserBlock";
			block.name = index + "ResearchBlock";

			// update the data per child
			ResearchBlock rb = ((ResearchBlock)block.GetComponent("ResearchBlock"));

			// ResearchPrice returns text, so it is parsed back to an int for the affordability
			// test.
			int price = int.Parse(ResearchPrice(research));
			rb.name = research;
			rb.level = this.LevelNumber(research);
			rb.price = price;
	
			if (coins >= price) {
				AmountAblePurchase++;
			}

			// The prefab's children 0 to 4 are expected in this order: title, description, price
			// and level labels, then the level bar sprite.
			block.transform.GetChild(0).GetComponent<UILabel>().text = this.ResearchTitle(research);
			block.transform.GetChild(1).GetComponent<UILabel>().text = this.ResearchDescription(research);
			block.transform.GetChild(2).GetComponent<UILabel>().text = this.ResearchPrice(research);

			block.transform.GetChild(3).GetComponent<UILabel>().text = ""+this.LevelNumber(research);
			block.transform.GetChild(4).GetComponent<UI2DSprite>().width = (int)this.LevelWidth(research); 
		}
	
		// The badge is only turned on here; when nothing is affordable, it keeps whatever state it
		// already had.
		if (AmountAblePurchase > 0) {
			researchNotification.transform.GetChild(0).GetComponent<UILabel>().text = ""+AmountAblePurchase;
			NGUITools.SetActive(researchNotification,true);
		}
	}

	/// <summary>
	/// This needs a FetchStrongholds component on the same object. Unity destroys the children at
	/// the end of the frame.
	/// </summary>
	public void DeleteAll(){
		foreach(Transform child in this.ResearchGrid.transform)
		{
			Destroy(child.gameObject);
		}	

		foreach(Transform child2 in this.GetComponent<FetchStrongholds>().BattlesGrid.transform)
		{
			Destroy(child2.gameObject);
		}

		foreach(Transform child3 in this.GetComponent<FetchStrongholds>().MatchesGrid.transform)
		{
			Destroy(child3.gameObject);
		}

	}

	public void RefreshAll(){
		this.DeleteAll();
		this.GetComponent<FetchStrongholds>().Fetch();	
		this.GetComponent<FetchStrongholds>().FetchMyRecords();
	}

	/// <summary>
	/// The caller supplies price and level. The coroutine trusts the server's response for the
	/// resulting coins and level.
	/// </summary>
	public void PurchaseResearch(int userid, string research, int price, int level){
		
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		
		string url = "https://game-server.example/research.php";

		// create form
		WWWForm form = new WWWForm();
			form.AddField("userid", userid);
			form.AddField("research", research);
		form.AddField("price", price);
		form.AddField("level", level);
		form.AddField("device", deviceId);

		// The WWW request starts on construction; the coroutine only waits for it.
		WWW wwwform = new WWW(url, form);	
		StartCoroutine(DoPurchaseResearch(wwwform));
	}

	/// <summary>
	/// On a network error nothing is changed, so the coins, levels and labels keep their old
	/// values.
	/// </summary>
	IEnumerator DoPurchaseResearch(WWW wwwform){
	
		yield return wwwform;

		if (wwwform.error == null){
			Debug.Log("research www ajax: "+wwwform.data);

			var N = SimpleJSON.JSON.Parse(wwwform.data);	

			int coins 	 = 	N ["coins"].AsInt;
			int level  = 	N ["level"].AsInt;
			string research  =   N ["type"].Value;

			// The response's type picks the PlayerPrefs key and the field to update. An unknown
			// type updates neither, but coins are still stored below.
			if(research == "building_cost")
			{
				PlayerPrefs.SetInt("research_building", level);	
				BuildingCostLevel = level;
			}
			else if(research == "shooting_accuracy")
			{
				PlayerPrefs.SetInt("research_accuracy", level);	
				ShootingAccuracyLevel = level;
			}
			else if(research == "money_increase")
			{
				PlayerPrefs.SetInt("research_money", level);	
				MoneyIncreaseLevel = level;
			}
			else if(research == "power_required")
			{
				PlayerPrefs.SetInt("research_power", level);	
				PowerIncreaseLevel = level;
			}

			
			PlayerPrefs.SetInt("Coins", coins);

			coinLabel.text = ""+coins;
			coinLabel2.text = ""+coins;
			// Resetting before Play makes the colour and scale tweens replay on every purchase.
			coinLabel2.GetComponent<TweenColor>().ResetToBeginning();
			coinLabel2.GetComponent<TweenColor>().Play();
			
			coinLabel2.GetComponent<TweenScale>().ResetToBeginning();
			coinLabel2.GetComponent<TweenScale>().Play();

			// LevelNumber and ResearchPrice now read the updated field, so the block shows the
			// next price. For example, a building_cost level of 3 gives 55*3 = 165.
			clickedResearch.GetComponent<ResearchBlock>().level = this.LevelNumber(research);
			clickedResearch.GetComponent<ResearchBlock>().price = int.Parse(this.ResearchPrice(research));
			clickedResearch.GetComponent<ResearchBlock>().UpdatePricingColor();

			Debug.Log("setting price: " + int.Parse(this.ResearchPrice(research)));

			clickedResearch.transform.GetChild(2).GetComponent<UILabel>().text = this.ResearchPrice(research);
			clickedResearch.transform.GetChild(3).GetComponent<UILabel>().text = ""+level;
			clickedResearch.transform.GetChild(4).GetComponent<UI2DSprite>().width = (int)this.LevelWidth(research); 

			// After any successful purchase the badge is hidden without recounting what is still
			// affordable.
			NGUITools.SetActive(researchNotification,false);
		}

	}

	public void UpdateResearchPrefs () {
		BuildingCostLevel = PlayerPrefs.GetInt("research_building");    
		PowerIncreaseLevel = PlayerPrefs.GetInt("research_power");    
		MoneyIncreaseLevel = PlayerPrefs.GetInt("research_money");    
		ShootingAccuracyLevel = PlayerPrefs.GetInt("research_accuracy");    
	}

	string ResearchTitle(string name){
		
		string theText = "";
		switch (name) {
			case "shooting_accuracy": theText = "Shooting Accuracy"; break;
			case "building_cost": theText = "Reduce Building Cost"; break;
			case "power_required": theText = "Expanded Power"; break;
			case "money_increase": theText = "Increase Money Generator"; break;
			default: theText = "research skill"; break;
		}

		return theText;
	}

	string ResearchDescription(string name){
		
		string theText = "";
		switch (name) {
			case "shooting_accuracy": theText = "Increase cannon shooting accuracy"; break;
			case "building_cost": theText = "Reduce the price of buildings and cannons"; break;
			case "power_required": theText = "Increase the amount of power produced"; break;
			case "money_increase": theText = "Increase the amount of money produced"; break;
			default: theText = "research skill"; break;
		}

		return theText;
	}

	/// <summary>
	/// Price grows linearly with level. For accuracy, level 0 costs 15 and otherwise 75*level. The
	/// others multiply their level by 55, 35 or 85, so at level 0 they fall to the 25 floor below.
	/// Money at level 2 costs 170.
	/// </summary>
	string ResearchPrice(string name){
		
		int theText = 0;
		switch (name) {
		case "shooting_accuracy": theText = (ShootingAccuracyLevel == 0 )? 15 : 75*ShootingAccuracyLevel; break;
		case "building_cost": theText = 55*(BuildingCostLevel); break;
		case "power_required": theText = 35*(PowerIncreaseLevel); break;
		case "money_increase": theText = 85*(MoneyIncreaseLevel); break;
		default: theText = 50*ShootingAccuracyLevel; break;
		}
		if(theText==0) theText = 25;
		return theText.ToString();
	}

	/// <summary>
	/// An unknown name falls back to the shooting accuracy level.
	/// </summary>
	int LevelNumber(string name){
		
		int theText = 0;
		switch (name) {
		case "shooting_accuracy": theText = ShootingAccuracyLevel; break;
		case "building_cost":theText = BuildingCostLevel; break;
		case "power_required": theText = PowerIncreaseLevel; break;
		case "money_increase": theText = MoneyIncreaseLevel; break;
		default: theText = ShootingAccuracyLevel; break;
		}
		
		return theText;
	}

	/// <summary>
	/// Each level adds 28.8 to the bar width, clamped to 30..144. Level 1 gives 28.8, raised to 30.
	/// Level 3 gives 86.4, which the caller truncates to 86. Level 5 and above give 144.
	/// </summary>
	float LevelWidth(string name){
		
		float theLevel = 0;
		switch (name) {
		case "shooting_accuracy": theLevel = ShootingAccuracyLevel * 28.8f; break;
		case "building_cost":theLevel = BuildingCostLevel * 28.8f; break;
		case "power_required": theLevel = PowerIncreaseLevel * 28.8f; break;
		case "money_increase": theLevel = MoneyIncreaseLevel * 28.8f; break;
		default: theLevel = ShootingAccuracyLevel * 28.8f; break;
		}

		theLevel = Mathf.Clamp(theLevel, 30, 144);
		return theLevel;
	}
}
