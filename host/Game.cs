// The start's part of the engine: it registers the scenes and prefabs, runs frames, and carries out
// the typed commands, one a line. `look` prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Invariant culture makes "0.5" read and print the same on any locale. It is used to parse the
	/// wait, drag and pinch amounts, to convert call arguments and to format Look's numbers.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Registers the game and starts it at the menu scene.</summary>
	public static void Start()
	{
		// Prefabs and scenes are registered before LoadScene(0) asks for the splash scene by the
		// index that Scenes.Register gives it. RunFor then runs the scene's first frames before
		// any command is read.
		Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Prefabs.Register();
		Scenes.Register();
		Engine.Reset();
		Engine.LoadScene(0);
		Engine.RunFor(0.1f);
	}

	public static string Run(string line)
	{
		// Splitting only at the first space keeps the rest whole: "type UsernameInput bob smith"
		// gives the verb "type" and the rest "UsernameInput bob smith". A blank line returns "".
		string[] words = line.Trim().Split(' ', 2);
		string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
		string output = "";
		switch (verb)
		{
			case "": break;
			case "look": return Look();
			// A bare "wait", or a word that is not a number, makes float.Parse throw
			// FormatException, which Program reports as "not a number".
			case "wait": Engine.RunFor(float.Parse(rest, Inv)); break;
			case "drag": Touches(1, float.Parse(rest, Inv)); break;
			case "pinch": Touches(2, float.Parse(rest, Inv)); break;
			case "click":
			case "press":
			case "release":
			case "type":
			case "call":
				// The lambda stores Act's message in output, which Run then returns; call is the
				// one verb here not followed by a frame.
				Engine.Command(() => output = Act(verb, rest));
				if (verb != "call") Engine.Frame(); // a tap takes a frame
				break;
			default: return "unknown command: " + verb;
		}
		return output;
	}

	static string Act(string verb, string rest)
	{
		if (verb == "call") return Call(rest);
		// For type, only the first word names the object and the trimmed remainder becomes the
		// input's value, so a type target's name cannot hold a space. press and release send
		// OnPress(true) or OnPress(false), which HoldButton maps to its two delegates. A click is
		// refused only when a UIButton is present and disabled.
		string name = verb == "type" ? rest.Split(' ')[0] : rest;
		GameObject go = Find(name);
		if (go == null) return "no " + name;
		if (verb == "type") go.GetComponent<UIInput>().value = rest.Substring(name.Length).Trim();
		else if (verb != "click") go.SendMessage("OnPress", verb == "press");
		else if (go.GetComponent<UIButton>() is UIButton b && !b.isEnabled) return name + " is disabled";
		else
		{
			go.SendMessage("OnClick");
			go.SendMessage("OnMouseDown");
		}
		return "";
	}

	// An active object by name (my own first, where several share it), else the button whose label
	// shows that text.
	static GameObject Find(string name)
	{
		Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
		// OrderBy puts objects whose Health is the owner's first; being stable, it otherwise keeps
		// the found order. When no name matches, the first label with exactly that text is walked
		// up to its nearest UIButton, so "Level 3" finds the button named Level3.
		GameObject go = all.Select(t => t.gameObject).Where(o => o.name == name).OrderBy(o => o.GetComponent<Health>()?.IsOwner == true ? 0 : 1).FirstOrDefault();
		if (go != null) return go;
		UILabel label = UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.text == name);
		for (Transform t = label?.transform; t != null; t = t.parent)
			if (t.GetComponent<UIButton>() != null) return t.gameObject;
		return null;
	}

	// call NAME Component.Method ARGS: what another program (the Facebook SDK, another script) calls.
	static string Call(string rest)
	{
		string[] w = rest.Split(' ');
		// The first word with a dot is Component.Method; the words before it are the name and
		// those after it are the arguments. So "call UI Root LoginScript.DoLogin" calls DoLogin on
		// "UI Root". An i below 1 means there is no dotted word, or one with no name before it.
		int i = Array.FindIndex(w, x => x.Contains('.'));
		if (i < 1) return "usage: call NAME Component.Method ARGS";
		string name = string.Join(" ", w.Take(i)), type = w[i].Split('.')[0], method = w[i].Split('.')[1];
		GameObject go = Find(name);
		Component c = go?.GetComponent(type);
		if (c == null) return "no " + type + " on " + name;
		string[] args = w.Skip(i + 1).ToArray();
		// The first public method of that name that can take this many arguments wins, and
		// trailing parameters left out take their default values.
		MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && args.Length <= x.GetParameters().Length && args.Length >= x.GetParameters().Count(p => !p.IsOptional));
		if (m == null) return "no " + type + "." + method + " with " + args.Length + " arguments";
		object[] values = m.GetParameters().Select((p, k) => k < args.Length ? Convert.ChangeType(args[k], p.ParameterType, Inv) : p.DefaultValue).ToArray();
		return m.Invoke(c, values)?.ToString() ?? "";
	}

	// One finger drags, or two fingers pinch apart (a positive amount) or together, over ten frames.
	static void Touches(int fingers, float amount)
	{
		// gap starts at 200 plus any inward amount, so it never falls below 200. Pinch -100 goes
		// from 300 to 200 in steps of 10, and pinch 100 goes from 200 to 300. Drag 50 moves one
		// finger from x 505 to 550.
		float gap = 200 + Math.Max(0, -amount), step = amount / 10;
		for (int f = 0; f < 10; f++)
		{
			Engine.Touches.Clear();
			if (fingers == 1)
				Engine.Touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(500 + step * (f + 1), 300), deltaPosition = new Vector2(step, 0) });
			else
			{
				gap += step;
				Engine.Touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(500 - gap / 2, 300), deltaPosition = new Vector2(-step / 2, 0) });
				Engine.Touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(500 + gap / 2, 300), deltaPosition = new Vector2(step / 2, 0) });
			}
			Engine.Frame();
		}
		Engine.Touches.Clear();
	}

	// The screen: the active labels and inputs, the buttons, the world objects that can be hit, and
	// the floating texts.
	public static string Look()
	{
		var s = new StringBuilder();
		s.AppendLine(string.Format(Inv, "scene {0} {1}, {2:F1} s", Application.loadedLevel, Application.loadedLevelName, Time.timeSinceLevelLoad));
		if (Camera.main != null)
			s.AppendLine(string.Format(Inv, "camera ({0:F1}, {1:F1}) size {2:F1}", Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.orthographicSize));
		// Labels inside an input are left to the input line, empty labels are skipped, and a label
		// under a button prints as Button/Label.
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.text != "" && l.transform.parent?.GetComponent<UIInput>() == null)
				s.AppendLine("label " + (l.transform.parent?.GetComponent<UIButton>() != null ? l.transform.parent.name + "/" : "") + l.name + ": " + l.text + (l.color == Color.white ? "" : " (" + l.color + ")"));
		foreach (UIInput i in UnityEngine.Object.FindObjectsOfType<UIInput>())
			s.AppendLine("input " + i.name + ": " + (i.label != null ? i.label.text : i.value));
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
			s.AppendLine("button " + b.name + (b.isEnabled ? "" : " (disabled)") + (b.transform.Find("LOCK")?.gameObject.activeSelf == true ? " (locked)" : ""));
		// Only sprites whose names end in Bar or Guage are reported, with their width as the
		// reading.
		foreach (UI2DSprite b in UnityEngine.Object.FindObjectsOfType<UI2DSprite>())
			if (b.name.EndsWith("Bar") || b.name.EndsWith("Guage")) s.AppendLine("bar " + b.name + ": " + b.width);
		foreach (Health h in UnityEngine.Object.FindObjectsOfType<Health>())
			s.AppendLine(string.Format(Inv, "object {0} ({1:F1}, {2:F1}) {3} health {4}", h.name, h.transform.position.x, h.transform.position.y, h.IsOwner ? "mine" : "enemy", h.TotalHealth));
		foreach (HUDText t in UnityEngine.Object.FindObjectsOfType<HUDText>())
			foreach (HUDText.Entry e in t.shown)
				s.AppendLine("text over " + t.GetComponent<UIFollowTarget>()?.target?.name + ": " + e.text);
		return s.ToString().TrimEnd();
	}
}
