// Stand-in for Unity's UnityEngine.Debug, Time, Input, Event, Application and their enums
// (KeyCode, EventType, EventModifiers, DeviceOrientation, RuntimePlatform): logs go to standard
// output, time and input come from Host.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e)
		{
			string at = e.StackTrace?.Split('\n')[0].Trim();
			Console.WriteLine(e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Host.clock; } }
		public static float deltaTime { get { return Host.Step; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysThisFrame.Contains(key); }
		public static DeviceOrientation deviceOrientation { get { return Host.DeviceOrientation; } }
	}

	public enum KeyCode
	{
		None,
		Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
	}

	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }

	[Flags]
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public EventModifiers modifiers;

		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
		public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }

		// The event being handled by OnGUI; null outside OnGUI.
		public static Event current { get; set; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXEditor, OSXPlayer, LinuxEditor, LinuxPlayer, Android, IPhonePlayer, WebGLPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static string productName { get { return Host.ProductName; } }
		public static void Quit() { Host.Quitted = true; }
	}
}
