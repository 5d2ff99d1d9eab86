// Stand-in for the engine's Input: the touch and mouse state that the host sets for coming frames (Input.SetTouch).
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// One finger, as the host sets it. A touch also moves the mouse and holds its left button, as the
	/// engine does on devices. Changes take effect at the next EngineHost.Frame().
	/// </summary>
	public static class Input
	{
		// The tap the host asked for, begun at the start of the next frame.
		static bool pendingTap;
		static Vector2 pendingPosition;

		// The current touch: 2 in the frame it begins (the button is down), 1 in the frame it ends, then 0.
		static int touchFrames;
		static Touch current;

		public static int touchCount { get { return touchFrames > 0 ? 1 : 0; } }
		public static Touch GetTouch(int index) { return current; }
		/// <summary>Where the last touch was.</summary>
		public static Vector3 mousePosition { get { return current.position; } }
		public static bool GetMouseButton(int button) { return button == 0 && touchFrames == 2; }

		// ---- host side ----
		/// <summary>A tap: the touch begins (and the left mouse button goes down) in the next frame and ends in the frame after.</summary>
		public static void SetTouch(Vector2 screenPosition) { pendingTap = true; pendingPosition = screenPosition; }

		internal static void Clear()
		{
			pendingTap = false;
			touchFrames = 0;
			current = new Touch();
		}

		internal static void BeginFrame()
		{
			if (touchFrames == 2)
				touchFrames = 1;
			else if (pendingTap)
			{
				current = new Touch { position = pendingPosition };
				touchFrames = 2;
				pendingTap = false;
			}
			else
				touchFrames = 0;
		}
	}
}
