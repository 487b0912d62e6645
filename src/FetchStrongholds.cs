using UnityEngine;
using System.Collections;
using SimpleJSON;

//Attached to: UI Root of the menu scene

//Lists the players that saved a stronghold (tapping one starts a battle against it) and my match records
public class FetchStrongholds : MonoBehaviour {

	public GameObject BattlesGrid;
	public GameObject MatchesGrid;

	public void Fetch() {
		WWWForm form = new WWWForm();
		form.AddField("userid", PlayerPrefs.GetInt("UserID"));
		StartCoroutine(DoFetch(new WWW("http://game-server.example/strongholds.php", form)));
	}

	IEnumerator DoFetch(WWW wwwform) {
		yield return wwwform;
		if (wwwform.error != null) {
			Debug.Log(wwwform.error);
			yield break;
		}

		JSONArray players = JSON.Parse(wwwform.data)["players"].AsArray;
		for(int i = 0; i < players.Count; i++)
		{
			int userid = players[i]["userid"].AsInt;
			string username = players[i]["username"].Value;

			GameObject block = AddBlock(BattlesGrid, username);
			EventDelegate.Add(block.GetComponent<UIButton>().onClick, () => GetComponent<SplashGUI>().BattlePlayer(userid, username));
		}
	}

	public void FetchMyRecords() {
		WWWForm form = new WWWForm();
		form.AddField("userid", PlayerPrefs.GetInt("UserID"));
		StartCoroutine(DoFetchMyRecords(new WWW("http://game-server.example/records.php", form)));
	}

	IEnumerator DoFetchMyRecords(WWW wwwform) {
		yield return wwwform;
		if (wwwform.error != null) {
			Debug.Log(wwwform.error);
			yield break;
		}

		JSONArray records = JSON.Parse(wwwform.data)["records"].AsArray;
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
