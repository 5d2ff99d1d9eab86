// Stand-in for the engine's Input: touches, mouse and keys that the host sets for coming frames (Input.SetTouch, HoldTouch, ReleaseTouch, PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>
	/// Input as the host sets it. A touch also moves the mouse and its left button, as the engine does
	/// on devices (simulateMouseWithTouches). Changes take effect at the next EngineHost.Frame().
	/// </summary>
	public static class Input
	{
		// What the host asked for, applied at the start of the next frame.
		static bool pendingTap, pendingHold, pendingRelease;
		static Vector2 pendingPosition;
		static readonly List<KeyCode> pendingKeys = new List<KeyCode>();

		// State for the current frame.
		static bool touching, touchEndsNextFrame;
		static Touch current;
		static bool hasTouch;
		static bool mouseHeld, mouseDown, mouseUp;
		static Vector3 mouse;
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static int touchCount { get { return hasTouch ? 1 : 0; } }
		public static Touch[] touches { get { return hasTouch ? new[] { current } : new Touch[0]; } }
		public static Touch GetTouch(int index)
		{
			if (!hasTouch || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return current;
		}
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool anyKey { get { return keysHeld.Count > 0 || mouseHeld; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown; } }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }

		// ---- host side ----
		/// <summary>A tap: the touch begins (and the left mouse button goes down) in the next frame and ends in the frame after.</summary>
		public static void SetTouch(Vector2 screenPosition) { pendingTap = true; pendingHold = false; pendingRelease = false; pendingPosition = screenPosition; }
		/// <summary>Puts a finger down (or moves it while held) from the next frame until ReleaseTouch.</summary>
		public static void HoldTouch(Vector2 screenPosition) { pendingHold = true; pendingTap = false; pendingRelease = false; pendingPosition = screenPosition; }
		/// <summary>Lifts a held finger: the touch ends in the next frame.</summary>
		public static void ReleaseTouch() { pendingRelease = true; pendingHold = false; }
		/// <summary>Moves the mouse (without pressing).</summary>
		public static void SetMousePosition(Vector2 screenPosition) { mouse = screenPosition; }
		/// <summary>A key press: down in the next frame, up in the frame after.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void Clear()
		{
			pendingTap = pendingHold = pendingRelease = false;
			pendingKeys.Clear();
			touching = touchEndsNextFrame = hasTouch = false;
			mouseHeld = mouseDown = mouseUp = false;
			mouse = Vector3.zero;
			current = new Touch();
			keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
		}

		internal static void BeginFrame()
		{
			mouseDown = mouseUp = false;
			keysUp.Clear();
			keysUp.UnionWith(keysHeld);
			keysHeld.Clear();
			keysDown.Clear();
			foreach (KeyCode k in pendingKeys) { keysDown.Add(k); keysHeld.Add(k); keysUp.Remove(k); }
			pendingKeys.Clear();

			if (touching && (touchEndsNextFrame || pendingRelease || pendingTap))
			{
				// The touch that was down ends now (a new tap begins in the frame after).
				SetCurrent(TouchPhase.Ended, current.position);
				touching = touchEndsNextFrame = false;
				pendingRelease = false;
				return;
			}
			pendingRelease = false;
			if (pendingTap || pendingHold)
			{
				if (!touching)
				{
					SetCurrent(TouchPhase.Began, pendingPosition);
					touching = true;
					touchEndsNextFrame = pendingTap;
				}
				else
				{
					SetCurrent(pendingPosition == current.position ? TouchPhase.Stationary : TouchPhase.Moved, pendingPosition);
				}
				pendingTap = false;
				return;
			}
			if (touching)
			{
				SetCurrent(TouchPhase.Stationary, current.position);
				return;
			}
			hasTouch = false;
			mouseHeld = false;
		}

		static void SetCurrent(TouchPhase phase, Vector2 position)
		{
			Vector2 last = hasTouch ? current.position : position;
			current = new Touch { fingerId = 0, position = position, rawPosition = position, deltaPosition = position - last, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase };
			hasTouch = true;
			if (!simulateMouseWithTouches) return;
			mouse = position;
			bool held = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
		}
	}
}
