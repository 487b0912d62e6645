using UnityEngine;
using System.Collections;

//Attached to: avatar images

//Loads the avatar named by url from the game's avatar folder, again whenever url changes
public class DownloadTexture : MonoBehaviour {

	public string url = "";
	public string UserID;
	public Texture2D tex;
	string loadedUrl = "";

	void Update () {
		if(url != loadedUrl) {
			loadedUrl = url;
			StartCoroutine(Download(new WWW("http://www.game.example/avatars/" + url)));
		}
	}

	IEnumerator Download(WWW www) {
		yield return www;
		if(www.error == null) {
			tex = www.texture;
		}
		www.Dispose();
	}
}
