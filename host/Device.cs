// The device and the person in front of it: each input line becomes touches fed frame by frame, an NGUI click, a
// wait, or a dump of what the screen would show (active objects with their label texts, the selection, resources; in
// a raid its hero, monsters, rooms and doors).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MelroLor;
using UnityEngine;

public class Device
{
	readonly Queue<Action> frames = new Queue<Action>();
	int waitFrames;

	public bool Quit { get; private set; }

	// True when the last command's frames have all run.
	public bool Ready { get { return frames.Count == 0 && waitFrames == 0; } }

	public void BeforeFrame()
	{
		if (frames.Count > 0)
			frames.Dequeue()();
		else if (waitFrames > 0)
			waitFrames--;
	}

	public void Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (words[0])
			{
				case "tap":
					Drag(Point(words, 1), Point(words, 1), 0);
					break;
				case "drag":
					Drag(Point(words, 1), Point(words, 3), 10);
					break;
				case "click":
					Click(line.Trim().Substring(5).Trim());
					break;
				case "wait":
					waitFrames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime);
					break;
				case "dump":
					Console.Write(Dump());
					break;
				case "quit":
					Quit = true;
					break;
				default:
					Console.WriteLine("unknown command (tap X Y, drag X1 Y1 X2 Y2, click NAME, wait SECONDS, dump, quit)");
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("bad command: " + e.Message);
		}
	}

	static Vector2 Point(string[] words, int at)
	{
		return new Vector2(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture));
	}

	// One finger: down at from, moving to to over the given frames, up at to (a tap when steps is 0).
	void Drag(Vector2 from, Vector2 to, int steps)
	{
		frames.Enqueue(() => Touch(from, TouchPhase.Began));
		for (int i = 1; i <= steps; i++)
		{
			Vector2 at = from + (to - from) * ((float)i / steps);
			frames.Enqueue(() => Touch(at, TouchPhase.Moved));
		}
		frames.Enqueue(() => Touch(to, TouchPhase.Ended));
		frames.Enqueue(() => { });
	}

	static void Touch(Vector2 at, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.position = at;
		touch.phase = phase;
		touch.deltaTime = Engine.FrameTime;
		Input.AddTouch(touch);
	}

	// An NGUI click on the active object whose hierarchy path is NAME or ends with "/NAME" (NAME#N: the Nth of those).
	static void Click(string name)
	{
		int nth = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
			name = name.Substring(0, hash);
		else
			nth = 1;
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			string path = PathOf(go.transform);
			if (path == name || path.EndsWith("/" + name))
				found.Add(go);
		}
		if (found.Count == 0)
		{
			Console.WriteLine("no active object named " + name);
			return;
		}
		if (found.Count > 1)
		{
			for (int i = 0; i < found.Count; i++)
			{
				OffsetScaler over = found[i].GetComponent<OffsetScaler>();
				Console.WriteLine("  candidate #" + (i + 1) + ": " + PathOf(found[i].transform)
					+ (over != null && over.ObjectToFollow != null ? " over " + PathOf(over.ObjectToFollow.transform) : ""));
			}
			Console.WriteLine("clicking #" + nth);
		}
		UICamera.Click(found[Math.Min(nth, found.Count) - 1]);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	public static string Dump()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("== level " + Application.loadedLevelName + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		UIStackManager ui = UIStackManager.Instance;
		if (ui != null)
		{
			s.Append("windows:");
			foreach (GameObject window in ui.Overlays)
				s.Append(" " + window.name);
			s.AppendLine();
		}
		s.AppendLine("labels:");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text) && label.text.Trim().Length > 0)
				s.AppendLine("  " + PathOf(label.transform) + ": " + label.text.Replace("\n", " | "));
		s.Append("buttons:");
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
		{
			Collider collider = button.GetComponent<Collider>();
			if (button.isEnabled && (collider == null || collider.enabled))
				s.Append(" " + PathOf(button.transform));
		}
		s.AppendLine();
		Camera camera = Camera.main;
		TownManager town = TownManager.Instance;
		s.AppendLine("objects:");
		foreach (FarmDungeonObject o in UnityEngine.Object.FindObjectsOfType<FarmDungeonObject>())
		{
			DungeonObjectState state = o.StateOfObject;
			if (state == null)
				continue;
			s.Append("  " + o.name + " key " + state.ObjectKey + " " + state.ObjectKind + " " + state.ObjectType + " level " + state.ObjectLevel
				+ " cells " + state.ShapeOfObject.X + "," + state.ShapeOfObject.Y);
			if (state.IsUpgrading())
				s.Append(" upgrading");
			ObjectBacklightRoomController frame = o.BacklightroomController;
			if (frame != null && frame.redFrame != null && frame.redFrame.activeSelf)
				s.Append(" red-frame");
			if (camera != null)
			{
				Vector3 v = camera.WorldToViewportPoint(o.transform.position);
				if (v.z > 0f)
					s.Append(" screen " + (int)(v.x * Screen.width) + " " + (int)(v.y * Screen.height));
			}
			s.AppendLine();
		}
		if (town != null)
			s.AppendLine("selected: " + (town.SelectedObject == null ? "none" : town.SelectedObject.name)
				+ (town.IsInEditMode ? " (edit mode)" : ""));
		if (NetworkClient.Instance != null)
		{
			s.Append("resources:");
			ResourcesManager resources = NetworkClient.Instance.Context.Resources;
			foreach (EResourceType type in Enum.GetValues(typeof(EResourceType)))
			{
				LimitedValue<int> value = resources[type];
				if (value.CurValue != 0 || value.MaxValue != 0)
					s.Append(" " + type + " " + value.CurValue + "/" + value.MaxValue);
			}
			s.AppendLine();
		}
		s.Append(Levels.RaidDump());
		return s.ToString();
	}
}
