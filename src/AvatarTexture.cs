using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Renderer))]
public class AvatarTexture : MonoBehaviour {
	
	public int UserId;
	
	public Texture2D tex;
	public string url = "https://docs.unity3d.com/uploads/Main/ShadowIntro.png";
	
	IEnumerator Start()
	{
		// Start a download of the given URL
		WWW www = new WWW(url);
		
		// wait until the download is done
		yield return www;
		
		// The texture takes the downloaded image's size; DXT1 keeps no alpha channel.
		tex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
		
		www.LoadImageIntoTexture(tex);
		GetComponent<Renderer>().material.mainTexture = tex;

		// The download is freed once the pixels are in the texture.
		www.Dispose ();
	}
	
	
}
