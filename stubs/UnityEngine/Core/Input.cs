// Stand-in for Unity's Input: touches and the mouse, fed by the host (a device would) one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] currentTouches = new Touch[0];
		static readonly List<Touch> nextTouches = new List<Touch>();
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] wasButtons = new bool[3];
		static readonly bool[] nextButtons = new bool[3];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !wasButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && wasButtons[button]; }

		// Host side: a touch for the coming frame.
		public static void AddTouch(Touch touch) { nextTouches.Add(touch); }

		// Host side: the mouse for the coming frame.
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			nextButtons[button] = pressed;
		}

		internal static void BeginFrame()
		{
			currentTouches = nextTouches.ToArray();
			nextTouches.Clear();
			for (int i = 0; i < buttons.Length; i++)
			{
				wasButtons[i] = buttons[i];
				buttons[i] = nextButtons[i];
			}
		}
	}
}
