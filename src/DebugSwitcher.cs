#if UNITY_EDITOR

using UnityEngine;
using UnityEditor;

public class DebugSwitcher : EditorWindow
{
	[MenuItem("Tools/Debug/Toggle Path Finding", false , 201)]
	static void togglePathFinding()
	{
		Deb.pathFinding = !Deb.pathFinding;
		Debug.Log("[Debugger] Path finding Debugs " + Deb.pathFinding);
	}

}

#endif
