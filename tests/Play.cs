using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the scenes as the start builds them and plays them through the engine's host calls and
/// the start's own commands.
/// </summary>
static class Play {

	public static void Start(string scene, bool helpShown = true) {
		Engine.Reset();
		GameManager.helpShown = helpShown;
		Program.MakeSurvivors();
		Scenes.Register();
		Engine.LoadLevelNow(scene);
	}

	public static void Frames(int n) {
		for(int i = 0; i < n; i++)
			Engine.Frame();
	}

	// Runs frames until done holds, at most max; tells whether it came.
	public static bool Until(Func<bool> done, int max) {
		for(int i = 0; i < max && !done(); i++)
			Engine.Frame();
		return done();
	}

	public static void Command(string line) {
		Program.Command(line);
	}

	// The active object of that name, else any.
	public static GameObject Find(string name) {
		return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.Objects.First(o => o.name == name);
	}

	public static bool Has(string name) {
		return Engine.Objects.Exists(o => o.name == name);
	}

	public static T Get<T>(string name) where T : Component {
		return Find(name).GetComponent<T>();
	}

	public static string Text(string name) {
		return Get<UILabel>(name).text;
	}
}
