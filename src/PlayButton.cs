using UnityEngine;

public class PlayButton : MonoBehaviour {
	
	public int MyMoney;
	// Use this for initialization
	void Start () {
		MyMoney = PlayerPrefs.GetInt("Money");
		// A missing key also reads as 0, so this writes the key to make sure it exists.
		if(MyMoney == 0)
		{
			PlayerPrefs.SetInt("Money", 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void HitPlay()
	{
		Application.LoadLevel(1);
	}
}
