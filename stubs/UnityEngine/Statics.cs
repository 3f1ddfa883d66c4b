// Stand-in for Unity's UnityEngine (Time, Screen, Input, Touch, Debug, GUI, enums, attributes): plain behaviour for the game's callers, nothing drawn.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public struct Touch
	{
		internal Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
		{
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
			fingerId = 0;
		}

		public TouchPhase phase { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public int fingerId { get; private set; }
	}

	// What host queued for this frame: at most one touch, and keys pressed.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		/// <summary>
		/// GetKey reads the same set as GetKeyDown in this stub, while in Unity GetKey stays true
		/// every frame a key is held and GetKeyDown only on the frame it goes down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.touches.Length > 0 && Engine.touches[0].phase == TouchPhase.Began; }
		public static int touchCount { get { return Engine.touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Engine.touches.Clone(); } }
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= Engine.touches.Length) throw new UnityException("Index out of bounds.");
			return Engine.touches[index];
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings and errors go to the same log as plain messages here, with no mark of their
		/// level, unlike Unity, which logs them as warnings and errors.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	// Immediate-mode GUI: buttons and text fields answer what host queued for this frame's OnGUI.
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return Engine.GuiButton(text); }
		public static string TextField(Rect position, string text) { return Engine.GuiText(text); }
		public static void Label(Rect position, string text) { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum Space { World, Self }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
