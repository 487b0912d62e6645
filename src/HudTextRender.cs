using UnityEngine;

//Attached to: buildings that show floating texts

//Pops texts over its object, through a HUDText placed under the HUD root that follows the object
public class HudTextRender : MonoBehaviour {

	public GameObject prefab;
	GameObject hud;
	HUDText mText;

	void Start () {
		if (HUDRoot.go == null) return;

		hud = NGUITools.AddChild(HUDRoot.go, prefab);
		mText = hud.GetComponentInChildren<HUDText>();
		hud.AddComponent<UIFollowTarget>().target = transform;
	}

	public void Text(string text, Color color, float seconds) {
		if (mText != null) mText.Add(text, color, seconds);
	}

	void OnDestroy() {
		Destroy(hud);
	}
}
