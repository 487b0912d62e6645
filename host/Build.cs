// Helpers that put a scene or prefab together as the editor would: objects, components with their
// inspector values, and buttons bound to the scripts' handlers.
using System;
using UnityEngine;

static class Build
{
	public const int UILayer = 5;

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static GameObject UI(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.layer = UILayer;
		return go;
	}

	public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static UILabel Label(string name, GameObject parent, string text = "") => UI(name, parent).With<UILabel>(l => l.text = text);

	public static GameObject Button(string name, GameObject parent, MonoBehaviour target = null, string method = null)
	{
		GameObject go = UI(name, parent);
		go.With<BoxCollider>();
		go.With<UI2DSprite>();
		UIButton button = go.With<UIButton>();
		if (target != null) button.onClick.Add(new EventDelegate(target, method));
		return go;
	}

	// A control held down: one handler when pressed, another when let go.
	public static GameObject Hold(string name, GameObject parent, MonoBehaviour target, string press, string release)
	{
		GameObject go = Button(name, parent);
		go.With<HoldButton>(h => { h.onPress = new EventDelegate(target, press); h.onRelease = new EventDelegate(target, release); });
		return go;
	}

	public static UIInput TextInput(string name, GameObject parent, string labelName)
	{
		GameObject go = UI(name, parent);
		return go.With<UIInput>(i => i.label = Label(labelName, go));
	}
}

// The press and release events of a hold control, as NGUI's event trigger gives them.
class HoldButton : MonoBehaviour
{
	public EventDelegate onPress, onRelease;

	void OnPress(bool pressed) => (pressed ? onPress : onRelease).Execute();
}
