using UnityEngine;

//Attached to: Main Camera of the battle scene

//Whether the camera may shake; turned off while the battle's intro moves the camera
public class CameraShake : MonoBehaviour {

	public bool ifCanRun = true;
}
