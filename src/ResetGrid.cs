using UnityEngine;

public class ResetGrid : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy(gameObject.GetComponent<UIWidget>());
	}
	
}
