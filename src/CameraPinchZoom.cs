using UnityEngine;

/// <summary>
/// Pinch-to-zoom for an orthographic camera that also raises the camera as it zooms out.
/// </summary>
public class CameraPinchZoom : MonoBehaviour {
	public float perspectiveZoomSpeed = 0.5f;       // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.1f;        // The rate of change of the orthographic size in orthographic mode.
	
	public float dragSpeed = 0.8f;
	Vector3 dragOrigin;
	
	public float zoomdist;
	
	public GameObject SelectedGameObject;
	public bool IsFocused;

	public bool IsEnabled;

	private Transform thisTransform;

	public float offset = 5f;

	
	public float smoothTime  = 0.5f;           // time it will take to Move the camera
	
	public Vector3 velocity; //used for pan

	public void FocusOnObject(GameObject obj) {
		SelectedGameObject = obj;
		transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, transform.position.z);
		IsFocused = true;
	}

	public void Enable()
	{
		IsEnabled = true;
	}

	public void Disable()
	{
		IsEnabled = false;
	}

	// Use this for initialization
	void Start () {

		IsEnabled = true;
		thisTransform = transform;

		IsZooming = false;
		NGUITools.SetActive(SpaceViewButton, false);
	}



	public float panSpeed = 360; // About one screen-width per second.
	public float panDrag = 3.5f;
	Vector3 mouseOrigin;
	bool isPanning;
	public GameObject SpaceViewButton;

	public bool IsZooming;

	// Update is called once per frame
	void Update () {

		if (IsFocused && SelectedGameObject != null) {
			transform.position = new Vector3(SelectedGameObject.transform.position.x, SelectedGameObject.transform.position.y, transform.position.z);
		}




		if (IsEnabled) {


			// If there are two touches on the device...
			if (Input.touchCount == 2) {
				// Store both touches.

				IsZooming = true;
				Touch touchZero = Input.GetTouch (0);
				Touch touchOne = Input.GetTouch (1);
					
					// Find the position in the previous frame of each touch.
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
					
					// Find the magnitude of the vector (the distance) between the touches in each frame.
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
				
				
				// Positive when the fingers move closer together, which makes the orthographic
				// size larger, so pinching in zooms out.
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
				
				// ... change the orthographic size based on the change in distance between the touches.
				GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

				// Camera height tracks zoom: size 25 gives 0 and is clamped up to 1, size 90 gives
				// 16.25 and is clamped to 16.
				zoomdist = (GetComponent<Camera>().orthographicSize - 25f)*0.25f;

				zoomdist = Mathf.Clamp (zoomdist,1f,16f);


				// The size is clamped after the height is worked out, so the height comes from the
				// size before it was clamped.
				GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize,25,90);
				GetComponent<Camera>().transform.position = new Vector3(GetComponent<Camera>().transform.position.x,zoomdist,GetComponent<Camera>().transform.position.z);


			} else {


				IsZooming = false;

			}



			
			
		}
	
	}


}
