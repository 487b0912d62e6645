/*
 * Asks the game server for a page, posting the stored user id, and fills a grid with one UserBlock
 * per entry of the JSON reply. Fetch and FetchMyRecords run the same Load coroutine, each with its
 * own page and handler. AddPlayers turns each block into a button that starts a battle through
 * SplashGUI, while AddRecords only shows text. A failed request is only logged and adds nothing.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

//Attached to: UI Root of the menu scene

//Lists the players that saved a stronghold (tapping one starts a battle against it) and my match records
public class FetchStrongholds : MonoBehaviour {

	public GameObject BattlesGrid;
	public GameObject MatchesGrid;

	public void Fetch() {
		StartCoroutine(Load("strongholds.php", AddPlayers));
	}

	public void FetchMyRecords() {
		StartCoroutine(Load("records.php", AddRecords));
	}

	IEnumerator Load(string page, System.Action<JSONNode> show) {
		WWWForm form = new WWWForm();
		form.AddField("userid", PlayerPrefs.GetInt("UserID"));
		WWW wwwform = new WWW("http://game-server.example/" + page, form);

		yield return wwwform;
		if (wwwform.error == null) {
			show(JSON.Parse(wwwform.data));
		} else {
			Debug.Log(wwwform.error);
		}
	}

	void AddPlayers(JSONNode N) {
		JSONArray players = N["players"].AsArray;
		for(int i = 0; i < players.Count; i++)
		{
			// These values are copied into locals declared inside the loop so that each click
			// handler captures its own player rather than the shared counter i.
			int userid = players[i]["userid"].AsInt;
			string username = players[i]["username"].Value;

			GameObject block = AddBlock(BattlesGrid, username);
			EventDelegate.Add(block.GetComponent<UIButton>().onClick, () => GetComponent<SplashGUI>().BattlePlayer(userid, username));
		}
	}

	void AddRecords(JSONNode N) {
		JSONArray records = N["records"].AsArray;
		for(int i = 0; i < records.Count; i++)
		{
			AddBlock(MatchesGrid, records[i]["username"].Value + " " + records[i]["amount"].Value);
		}
	}

	GameObject AddBlock(GameObject grid, string text) {
		GameObject block = NGUITools.AddChild(grid, Resources.Load("UserBlock") as GameObject);
		block.tag = "UserBlock";
		block.GetComponent<UserBlock>().SetUsername(text);
		return block;
	}
}
