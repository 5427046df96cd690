using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads MenuScene and plays the commands typed on standard input,
/// one a line, until it ends. Best scores and settings are kept in player.prefs.
/// </summary>
public static class Program {

	const string prefsFile = "player.prefs";
	const int touchFinger = 0;		// the finger that taps and swipes
	const int buttonFinger = 1;		// the finger on NGUI buttons, so a button can be held while swiping

	public static void Main() {
		if(File.Exists(prefsFile))
			PlayerPrefs.Load(prefsFile);
		MakeSurvivors();
		Scenes.Register();
		Engine.LoadLevelNow("MenuScene");
		string line;
		while((line = Console.ReadLine()) != null)
			Command(line);
		PlayerPrefs.Save(prefsFile);
	}

	// Objects that survive scene loads are made once, here, not by a scene that loads again.
	public static void MakeSurvivors() {
		new GameObject("SocialManager").AddComponent<SocialManager>();
		new GameObject("TwitterPostManager").AddComponent<TwitterPostManager>();
	}

	// Plays one command; each but wait, screen and show is followed by a frame.
	public static void Command(string line) {
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0 || w[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		try {
			switch(w[0]) {
			case "wait":
				for(int i = int.Parse(w[1]); i > 0; i--)
					Engine.Frame();
				return;
			case "screen":
				PrintScreen();
				return;
			case "show":
				Show(w[1]);
				return;
			case "tap":
				Swipe(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[1]), Num(w[2])), 0);
				break;
			case "swipe":
				Swipe(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[3]), Num(w[4])), 6);
				break;
			case "key":
				KeyCode key;
				if(char.IsDigit(w[1][0]) || !Enum.TryParse<KeyCode>(w[1], true, out key)) {
					Console.WriteLine("unknown key: " + w[1]);
					return;
				}
				Engine.Key(key);
				break;
			case "click": case "press": case "release": case "drag":
				if(!Send(w))
					return;
				break;
			default:
				Console.WriteLine("unknown command: " + w[0] + " (wait N, tap X Y, swipe X1 Y1 X2 Y2, key NAME, click/press/release NAME, drag NAME DX DY, screen, show NAME)");
				return;
			}
			Engine.Frame();
		} catch(Exception e) {
			Console.WriteLine(e is IndexOutOfRangeException || e is FormatException ? "bad arguments: " + line.Trim() : "error: " + e);
		}
	}

	// A touch that begins at a, moves to b in the given frames and ends there; a tap has no moves.
	static void Swipe(Vector2 a, Vector2 b, int moves) {
		Engine.Touch(a, TouchPhase.Began, touchFinger);
		for(int i = 1; i <= moves; i++) {
			Engine.Frame();
			Engine.Touch(a + new Vector2((b.x - a.x) * i / moves, (b.y - a.y) * i / moves), TouchPhase.Moved, touchFinger);
		}
		Engine.Frame();
		Engine.Touch(b, TouchPhase.Ended, touchFinger);
	}

	// NGUI's events, sent to the active object of that name.
	static bool Send(string[] w) {
		GameObject target = Engine.Objects.Find(o => o && o.name == w[1] && o.activeInHierarchy);
		if(!target) {
			Console.WriteLine("no active object named " + w[1]);
			return false;
		}
		UICamera.currentTouchID = buttonFinger;
		if(w[0] == "drag")
			target.SendMessage("OnDrag", new Vector2(Num(w[2]), Num(w[3])));
		if(w[0] == "click" || w[0] == "press")
			target.SendMessage("OnPress", true);
		if(w[0] == "click" || w[0] == "release")
			target.SendMessage("OnPress", false);
		if(w[0] == "click")
			target.SendMessage("OnClick");
		return true;
	}

	// Active labels, filled sprites, what the main camera sees, and the reticle.
	static void PrintScreen() {
		Console.WriteLine("--- " + Application.loadedLevelName);
		foreach(GameObject go in Engine.Objects.ToArray()) {
			if(!go || !go.activeInHierarchy)
				continue;
			UILabel label = go.GetComponent<UILabel>();
			if(label && !string.IsNullOrEmpty(label.text))
				Console.WriteLine("label " + go.name + ": " + label.text.Replace("\n", " / ") + Alpha(label));
			UIFilledSprite fill = go.GetComponent<UIFilledSprite>();
			if(fill)
				Console.WriteLine("fill " + go.name + ": " + Num(fill.fillAmount, "0.##") + Alpha(fill));
			Renderer renderer = go.GetComponent<Renderer>();
			if(renderer && renderer.isVisible)
				Console.WriteLine("seen " + go.name + " at " + Vec(Camera.main.WorldToScreenPoint(go.transform.position), false));
			if(go.GetComponent<GUITexture>())
				Console.WriteLine("reticle " + go.name + " at " + Vec(Vector3.Scale(go.transform.position, new Vector3(Screen.width, Screen.height, 0)), false));
		}
		Console.WriteLine("---");
	}

	// One object, active or not: where it is, how it looks and sounds.
	static void Show(string name) {
		GameObject go = Engine.Objects.Find(o => o && o.name == name);
		if(!go) {
			Console.WriteLine("no object named " + name);
			return;
		}
		Transform t = go.transform;
		string text = name + (go.activeInHierarchy ? " active" : " inactive") + " at " + Vec(t.localPosition, true) + " scale " + Vec(t.localScale, true) + " rotation " + Vec(t.eulerAngles, true);
		UIWidget widget = go.GetComponent<UIWidget>();
		UISprite sprite = go.GetComponent<UISprite>();
		MeshFilter filter = go.GetComponent<MeshFilter>();
		ParticleSystem particles = go.GetComponent<ParticleSystem>();
		AudioSource sound = go.GetComponent<AudioSource>();
		text += widget ? " alpha " + Num(widget.color.a, "0.##") : "";
		text += sprite ? " sprite " + sprite.spriteName : "";
		text += filter && filter.sharedMesh ? " mesh " + filter.sharedMesh.vertices.Length + " vertices" : "";
		text += particles ? (particles.isPlaying ? " particles playing" : " particles stopped") : "";
		if(sound)
			text += (sound.isPlaying ? " sound playing " : " sound stopped ") + (sound.clip ? sound.clip.name : "") + " volume " + Num(sound.volume, "0.##");
		Console.WriteLine(text);
	}

	static string Alpha(UIWidget widget) { return widget.color.a < 0.995f ? " (alpha " + Num(widget.color.a, "0.##") + ")" : ""; }
	// (x, y, z) to two decimals, or screen pixels (x, y)
	static string Vec(Vector3 v, bool full) {
		return full ? "(" + Num(v.x, "0.##") + ", " + Num(v.y, "0.##") + ", " + Num(v.z, "0.##") + ")" : "(" + Num(v.x, "0") + ", " + Num(v.y, "0") + ")";
	}

	static string Num(float f, string format) { return f.ToString(format, CultureInfo.InvariantCulture); }
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
