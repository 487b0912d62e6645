using UnityEngine;

/// <summary>
/// Attach this script to any game object that would like to display chat messages above itself.
/// </summary>

[AddComponentMenu("NGUI/Examples/Chat Participant")]
public class ChatParticipant : MonoBehaviour
{
	/// <summary>
	/// Prefab object that will be attached to the anchor and will display the chat message.
	/// </summary>

	public GameObject prefab;

	/// <summary>
	/// A specific object for the chat bubbles to follow.
	/// </summary>

	public Transform lookAt;

	HUDText mText;

	/// <summary>
	/// Access to the HUDText component.
	/// </summary>

	public HUDText hudText { get { return mText; } }

	/// <summary>
	/// Create the anchor and give it the HUDText component.
	/// </summary>

	void Start ()
	{
		// Without a HUDRoot there is no parent for the bubble, so this component removes itself.
		if (HUDRoot.go == null)
		{
			Destroy(this);
			return;
		}

		// The bubble is parented under the HUD root and follows this transform. mText stays null
		// if the prefab has no HUDText.
		GameObject go = NGUITools.AddChild(HUDRoot.go, prefab);
		mText = go.GetComponentInChildren<HUDText>();
		go.AddComponent<UIFollowTarget>().target = transform;

		// Add this listener to the list
		if (ChatManager.instance != null)
			ChatManager.instance.AddParticipant(this);
	}
}
