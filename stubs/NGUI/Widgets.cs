// Stand-in for NGUI's widgets, buttons, inputs and NGUITools: the members the game's scripts call,
// written from those calls. Drawing is not done; the start reads labels and buttons to show the
// screen.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public float alpha { get => color.a; set => color.a = value; }
	public Vector2 localSize => new Vector2(width, height);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback call;
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(Callback call) { this.call = call; }
	// Calls the named method of target, as a scene's binding does (a copied prefab calls its copy).
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (call != null) { call(); return; }
		try { target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback call) => list.Add(new EventDelegate(call));
}

// A button is enabled while it and its collider are: disabling the collider disables the button.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { BoxCollider c = GetComponent<BoxCollider>(); return enabled && (c == null || c.enabled); }
		set
		{
			BoxCollider c = GetComponent<BoxCollider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

// What is typed shows in the input's label.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	string text = "";

	public string value
	{
		get => text;
		set
		{
			text = value;
			if (label != null) label.text = value;
		}
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.layer = parent.layer;
		return go;
	}
}

// Reads the game's Resources/Localization.txt: a "KEY,English" line, then a "key,text" line a key.
public static class Localization
{
	static Dictionary<string, string> words;

	public static string Get(string key)
	{
		if (words == null)
		{
			words = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			foreach (string line in (asset?.text ?? "").Split('\n'))
			{
				int comma = line.IndexOf(',');
				if (comma > 0) words[line.Substring(0, comma).Trim()] = line.Substring(comma + 1).Trim().Trim('"');
			}
		}
		return words.TryGetValue(key, out string w) ? w : key;
	}
}
