// Stand-in for Photon (PUN), offline: the game's scripts join no room, so the network calls act on
// this machine alone. Instantiate builds the prefab here; an RPC runs on this object.
using UnityEngine;

public enum PhotonTargets { All }

public class PhotonStream { }
public class PhotonMessageInfo { }

public class Room
{
	public int playerCount;
}

public static class PhotonNetwork
{
	public static string playerName = "";
	public static Room room => null;
	public static bool inRoom => false;
	public static void LeaveRoom() { }
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) =>
		(GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
}

public class PhotonView : MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) =>
		SendMessage(methodName, parameters.Length > 0 ? parameters[0] : null);
}

public class SmoothSyncMovement : MonoBehaviour { }

public static class SceneManagerHelper
{
	public static string ActiveSceneName => Application.loadedLevelName;
}
