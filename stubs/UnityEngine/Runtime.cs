// Stand-in for Unity's runtime services (Time, Screen, PlayerPrefs, Resources, Application,
// AsyncOperation, WaitForSeconds, Debug, SerializeField): only the members that the project and its
// example call. PlayerPrefs keeps ints in the file that PlayerPrefs.path names; Resources serves
// what the example registers with Resources.Add; debug lines go to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float smoothDeltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
	}

	public static class Screen {
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Load() {
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Load().TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, GameObject asset) { assets[path] = Engine.Asset(asset); }
		public static Object Load(string path) { return assets.TryGetValue(path, out var a) ? a : null; }

		// Every loaded GameObject, assets and inactive ones included.
		public static Object[] FindObjectsOfTypeAll(Type type) {
			var gos = Engine.scene.Concat(assets.Values.OfType<GameObject>().SelectMany(g => g.transform.All().Select(t => t.gameObject)));
			return gos.Where(type.IsInstanceOfType).ToArray();
		}
	}

	public static class Application {
		public static void Quit() { Engine.quit = true; }

		// The level that the example registered under that name replaces the scene at the end of
		// the next frame; objects marked DontDestroyOnLoad stay.
		public static AsyncOperation LoadLevelAsync(string levelName) {
			if (!Engine.levels.ContainsKey(levelName)) {
				Debug.LogError("Level '" + levelName + "' couldn't be loaded");
				return null;
			}
			Engine.loadingLevel = levelName;
			return Engine.loading = new AsyncOperation();
		}
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeFieldAttribute : Attribute { }
}
