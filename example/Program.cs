using System;
using System.Linq;
using UnityEngine;

// Does Unity's part: registers a set-up per level, loads the first level and runs frames. Each line
// of standard input, `FRAMES [KEY ...]`, holds those keys for that many frames of 1/60 s; then the
// time, the level and the text of every active text mesh are printed.
public static class Program {
	public static void Main (string[] args) {
		UnityEngine.Random.InitState(1);
		Levels.Register(args);
		Application.LoadLevel(args.FirstOrDefault(Host.setups.ContainsKey) ?? "Title");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
			for (int i = int.Parse(words[0]); i > 0; i--)
				Host.Frame(keys);
			Console.WriteLine(Time.time.ToString("F2") + "s  " + Application.loadedLevelName);
			foreach (tk2dTextMesh text in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
				Console.WriteLine("  " + text.text.Replace("\n", "\\n"));
		}
	}
}
