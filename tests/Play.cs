using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Starts a level of the example from nothing and runs frames, as the example does.
static class Play {
	public static void Start (string level, params string[] words) {
		Host.Reset();
		typeof(GameModel).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityEngine.Random.InitState(1);
		Levels.Register(words);
		Application.LoadLevel(level);
		Host.Frame();
	}

	// Returns every text shown during those frames.
	public static HashSet<string> Frames (int count, params KeyCode[] keys) {
		var seen = new HashSet<string>();
		for (int i = 0; i < count; i++) {
			Host.Frame(keys);
			seen.UnionWith(Texts());
		}
		return seen;
	}

	public static string[] Texts () {
		return Object.FindObjectsOfType<tk2dTextMesh>().Select(t => t.text).ToArray();
	}

	public static T Find<T> () where T : Component {
		return Object.FindObjectsOfType<T>().First();
	}
}
