// Stand-in for Unity's UnityEngine.Debug, Time, Input, Event, Application and their enums
// (KeyCode, EventType, EventModifiers, DeviceOrientation, RuntimePlatform): logs go to standard
// output, time and input come from Host.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e)
		{
			string at = e.StackTrace?.Split('\n')[0].Trim();
			Console.WriteLine(e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.Step; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysThisFrame.Contains(key); }
		public static DeviceOrientation deviceOrientation { get { return Host.DeviceOrientation; } }
	}

	public enum KeyCode { None, R, T, UpArrow }

	public enum EventType { KeyDown }

	[Flags]
	public enum EventModifiers { None = 0, Control = 2, Alt = 4 }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public EventModifiers modifiers;

		// The event being handled by OnGUI; null outside OnGUI.
		public static Event current { get; set; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static string productName { get { return Host.ProductName; } }
		public static void Quit() { Host.Quitted = true; }
	}
}
