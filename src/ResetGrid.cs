using UnityEngine;

public class ResetGrid : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UnityEngine.Object.Destroy((UnityEngine.Object)base.gameObject.GetComponent<UIWidget>());
	}
	
}
