// Stand-in for the engine's runtime services (UnityEngine): time, resources, layers, player
// prefs, device and screen values, logging, gizmos (drawn nowhere) and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class HideInInspector : Attribute { }

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>
	/// Loads from the Resources folder beside the program: name.txt as a TextAsset, name.prefab as
	/// a prefab, one line a GameObject: "path: Type Type", "." being the root.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) => Load(path, null);

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			// Only TextAsset and GameObject narrow the search. For any other type, a prefab or
			// text file is still returned, whereas Unity returns only an object of the requested
			// type.
			if (type != typeof(TextAsset) && File.Exists(file + ".prefab"))
				return prefabs.TryGetValue(path, out GameObject prefab) && prefab ? prefab : prefabs[path] = Prefab(path, File.ReadAllLines(file + ".prefab"));
			if (type != typeof(GameObject) && File.Exists(file + ".txt"))
				return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
			return null;
		}

		static GameObject Prefab(string name, string[] lines)
		{
			GameObject root = new GameObject(name) { asset = true };
			foreach (string line in lines.Where(l => l.Contains(':')))
			{
				string[] parts = line.Split(':');
				GameObject go = root;
				foreach (string step in parts[0].Trim().Split('/').Where(s => s != "."))
				{
					Transform child = go.transform.FindChild(step);
					if (child == null)
					{
						child = new GameObject(step) { asset = true }.transform;
						child.SetParent(go.transform);
					}
					go = child.gameObject;
				}
				foreach (string typeName in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
					go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null));
			}
			root.Tree().ToList().ForEach(g => Engine.objects.Remove(g));
			return root;
		}
	}

	/// <summary>
	/// The engine's built-in layers, then the "layers:" list of ProjectSettings/TagManager.asset
	/// beside the program, in index order.
	/// </summary>
	public struct LayerMask
	{
		static string[] names;
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Names[layer] : "";

		static string[] Names
		{
			get
			{
				if (names != null)
					return names;
				names = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }.Concat(Enumerable.Repeat("", 26)).ToArray();
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
				string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
				int index = 0;
				foreach (string line in lines.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.Trim().StartsWith("-")))
				{
					string layer = line.Trim().Substring(1).Trim();
					if (layer.Length > 0 && index < 32)
						names[index] = layer;
					index++;
				}
				return names;
			}
		}
	}

	/// <summary>Kept in memory only.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// A value stored under another type makes the cast throw InvalidCastException, whereas
		/// Unity returns the default value.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) ? (float)v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) ? (string)v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// graphicsMemorySize is a fixed 1024 that tests may overwrite, unlike Unity, which reports
		/// the device's own memory.
		/// </summary>
		public static int graphicsMemorySize = 1024;
		public static int processorCount = Environment.ProcessorCount;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless overwritten, unlike Unity, where these report the current
		/// window or display.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
