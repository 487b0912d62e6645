// Stand-in for NGUI HUD Text and its example chat parts: HUDText keeps the texts it was given until
// their time is up; UIFollowTarget names what a HUD element floats over.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float until;
	}

	public readonly List<Entry> shown = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration) =>
		shown.Add(new Entry { text = obj.ToString(), color = c, until = Time.time + stayDuration });

	void Update() => shown.RemoveAll(e => Time.time >= e.until);
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}

public class ChatManager : MonoBehaviour
{
	public static ChatManager instance;
	public readonly List<Component> participants = new List<Component>();

	void Awake() { instance = this; }

	public void AddParticipant(Component participant) => participants.Add(participant);
}
