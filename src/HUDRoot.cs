using UnityEngine;

/// <summary>
/// Helper script that will automatically assign a global HUD to the helper text labels on load.
/// </summary>
[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot : MonoBehaviour
{
	/// <summary>
	/// The last HUDRoot to Awake wins. ChatParticipant.Start reads this value, and Awake runs
	/// before Start.
	/// </summary>
	static public GameObject go;

	void Awake() { go = gameObject; }
}
