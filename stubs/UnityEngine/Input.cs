// Stand-in for the engine's Input: the touch and mouse state that the host sets for coming frames (Input.SetTouch, HoldTouch, ReleaseTouch).
namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// One finger, as the host sets it. A touch also moves the mouse and holds its left button, as the
	/// engine does on devices. Changes take effect at the next EngineHost.Frame().
	/// </summary>
	public static class Input
	{
		// What the host asked for, applied at the start of the next frame.
		static bool pendingTap, pendingHold, pendingRelease;
		static Vector2 pendingPosition;

		// State for the current frame.
		static bool touching, endsNextFrame, hasTouch;
		static Touch current;
		static Vector3 mouse;

		public static int touchCount { get { return hasTouch ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (!hasTouch || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return current;
		}
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && hasTouch && current.phase != TouchPhase.Ended; }

		// ---- host side ----
		/// <summary>A tap: the touch begins (and the left mouse button goes down) in the next frame and ends in the frame after.</summary>
		public static void SetTouch(Vector2 screenPosition) { pendingTap = true; pendingHold = pendingRelease = false; pendingPosition = screenPosition; }
		/// <summary>Puts the finger down from the next frame, or moves it while held, until ReleaseTouch.</summary>
		public static void HoldTouch(Vector2 screenPosition) { pendingHold = true; pendingTap = pendingRelease = false; pendingPosition = screenPosition; }
		/// <summary>Lifts a held finger: the touch ends in the next frame.</summary>
		public static void ReleaseTouch() { pendingRelease = true; pendingHold = false; }

		internal static void Clear()
		{
			pendingTap = pendingHold = pendingRelease = false;
			touching = endsNextFrame = hasTouch = false;
			current = new Touch();
			mouse = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			if (touching && (endsNextFrame || pendingRelease || pendingTap))
			{
				// The touch that was down ends now; a new tap begins in the frame after.
				Set(TouchPhase.Ended, current.position);
				touching = endsNextFrame = pendingRelease = false;
				return;
			}
			pendingRelease = false;
			if (pendingTap || pendingHold)
			{
				if (!touching)
				{
					Set(TouchPhase.Began, pendingPosition);
					touching = true;
					endsNextFrame = pendingTap;
				}
				else
					Set(pendingPosition == current.position ? TouchPhase.Stationary : TouchPhase.Moved, pendingPosition);
				pendingTap = false;
				return;
			}
			if (touching)
				Set(TouchPhase.Stationary, current.position);
			else
				hasTouch = false;
		}

		static void Set(TouchPhase phase, Vector2 position)
		{
			current = new Touch { position = position, phase = phase };
			hasTouch = true;
			mouse = position;
		}
	}
}
