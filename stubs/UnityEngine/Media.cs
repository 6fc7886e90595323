// Stand-in for the Unity engine's sound, animation, text and immediate-mode GUI: nothing is heard
// or drawn. Each keeps what it was told, and GUI lists what the last frame drew, for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public string state = "stopped"; // playing, paused or stopped
		public readonly List<string> oneShots = new List<string>(); // clips played once, for the host

		public void Play() => state = "playing";
		public void Pause() => state = "paused";
		public void Stop() => state = "stopped";
		public void PlayOneShot(AudioClip clip) => oneShots.Add(clip.name);
	}

	public class Animation : Component
	{
		public string playing; // the last clip asked for

		public void Play(string clip) => playing = clip;
	}

	public class GUIText : Component
	{
		public string text;
		public int fontSize;

		public Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, 0, text.Length * fontSize * 0.6f, fontSize);
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();

		public override string ToString() => name + (normal.background == null ? "" : " [" + normal.background.name + "]");
	}

	public static class GUI
	{
		public static readonly List<string> drawn = new List<string>(); // what the last frame drew

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
				throw new ArgumentNullException(nameof(image));
			drawn.Add($"Texture {image.name} {position}");
		}

		public static void Box(Rect position, string text, GUIStyle style) => drawn.Add($"Box {style} \"{text}\" {position}");

		// The frame's click is used by the first button that holds it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add($"Button {style} {position}");
			if (Input.click is Vector2 click && position.Contains(click))
			{
				Input.click = null;
				return true;
			}
			return false;
		}
	}

	public static class Resources
	{
		// Art lies in Resources/ beside the program, as PNG files; a missing one gives null.
		public static Object Load(string path) =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
	}
}
