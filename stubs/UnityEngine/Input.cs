// Stand-in for the game engine (UnityEngine): keyboard and mouse input, set by the host (Engine.SetKey/SetMouse), with per-frame edges.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static HashSet<KeyCode> _heldLastFrame = new HashSet<KeyCode>();
		static bool _mouseHeld, _mouseLastFrame, _mouseDown, _mouseUp;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
		/// <summary>
		/// Only button 0 is tracked here, so any other button reads false, whereas Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && _mouseUp;

		internal static void Set(KeyCode key, bool held) { if (held) _held.Add(key); else _held.Remove(key); }
		internal static void SetMouse(Vector2 point, bool held) { mousePosition = point; _mouseHeld = held; }

		// Edges against the state of the last frame.
		internal static void NextFrame()
		{
			_down.Clear();
			_up.Clear();
			foreach (KeyCode k in _held) if (!_heldLastFrame.Contains(k)) _down.Add(k);
			foreach (KeyCode k in _heldLastFrame) if (!_held.Contains(k)) _up.Add(k);
			_heldLastFrame = new HashSet<KeyCode>(_held);
			_mouseDown = _mouseHeld && !_mouseLastFrame;
			_mouseUp = !_mouseHeld && _mouseLastFrame;
			_mouseLastFrame = _mouseHeld;
		}

		internal static void Clear()
		{
			_held.Clear();
			_down.Clear();
			_up.Clear();
			_heldLastFrame.Clear();
			_mouseHeld = _mouseLastFrame = _mouseDown = _mouseUp = false;
			mousePosition = Vector3.zero;
		}
	}
}
