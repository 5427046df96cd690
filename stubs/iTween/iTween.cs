// Stand-in for the iTween tweening plug-in: a tween engine kept as a component on the tweened
// object and run by the frame loop. A new move, scale, rotate or shake tween replaces a running one
// of its kind on that object; value tweens never do. Callbacks go through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one list of tweens per object, starts each once its delay runs out, then eases its
/// progress each frame until it loops or completes.
/// </summary>
public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInCubic, easeInOutBack }
	public enum LoopType { none, loop, pingPong }

	class Tween {
		public string kind;
		public Hashtable args;
		public float time, delay, elapsed;
		public bool started, local, reverse;
		public Vector3[] points;
		public Vector3 from, to;
	}

	[NonSerialized] List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is dropped silently, whereas iTween logs an error and returns
		// null.
		for(int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target) {
		iTween host = target.GetComponent<iTween>();
		if(host != null) host.tweens.Clear();
	}

	// Editor drawing: nothing to do here.
	public static void DrawPath(Vector3[] path, Color color) { }

	static void Launch(GameObject target, string kind, Hashtable args) {
		iTween host = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		string group = kind == "moveby" ? "move" : kind;
		if(kind != "value") {
			foreach(Tween old in host.tweens.ToArray())
				if((old.kind == "moveby" ? "move" : old.kind) == group) {
					if(old.kind == "shake" && old.started) host.transform.eulerAngles = old.from;
					host.tweens.Remove(old);
				}
		}
		host.tweens.Add(new Tween { kind = kind, args = args, time = Number(args, "time", 1), delay = Number(args, "delay", 0), local = args["islocal"] is bool && (bool)args["islocal"] });
	}

	static float Number(Hashtable args, string key, float value) {
		return args[key] == null ? value : Convert.ToSingle(args[key]);
	}

	Vector3 Position(bool local) { return local ? transform.localPosition : transform.position; }

	// Start values are taken when the delay has run out.
	void Begin(Tween t) {
		t.started = true;
		Hashtable a = t.args;
		switch(t.kind) {
		case "move":
		case "moveby":
			List<Vector3> points = new List<Vector3> { Position(t.local) };
			if(a["path"] is Vector3[]) points.AddRange((Vector3[])a["path"]);
			else points.Add(t.kind == "moveby" ? Position(t.local) + (Vector3)a["amount"] : (Vector3)a["position"]);
			t.points = points.ToArray();
			if(a["speed"] != null) {
				t.time = PathLength(t.points) / Number(a, "speed", 1);
			}
			break;
		case "scale":
			t.from = transform.localScale;
			t.to = (Vector3)a["scale"];
			break;
		case "rotate":
			t.from = t.local ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 to = (Vector3)a["rotation"];
			t.to = t.from + new Vector3(Mathf.DeltaAngle(t.from.x, to.x), Mathf.DeltaAngle(t.from.y, to.y), Mathf.DeltaAngle(t.from.z, to.z));
			break;
		case "shake":
			t.from = transform.eulerAngles;
			t.to = (Vector3)a["amount"];
			break;
		case "value":
			t.from = new Vector3(Number(a, "from", 0), 0, 0);
			t.to = new Vector3(Number(a, "to", 0), 0, 0);
			break;
		}
	}

	void Apply(Tween t, float p) {
		switch(t.kind) {
		case "move":
		case "moveby":
			Vector3 position = PathPoint(t.points, p);
			if(t.local) transform.localPosition = position;
			else transform.position = position;
			break;
		case "scale":
			transform.localScale = Vector3.Lerp(t.from, t.to, p);
			break;
		case "rotate":
			Quaternion rotation = Quaternion.Euler(Vector3.Lerp(t.from, t.to, p));
			if(t.local) transform.localRotation = rotation;
			else transform.rotation = rotation;
			break;
		case "shake":
			float fade = 1 - p;
			transform.eulerAngles = p >= 1 ? t.from : t.from + new Vector3(UnityEngine.Random.Range(-t.to.x, t.to.x), UnityEngine.Random.Range(-t.to.y, t.to.y), UnityEngine.Random.Range(-t.to.z, t.to.z)) * fade;
			break;
		case "value":
			// Only value tweens send onupdate, and only numbers; iTween sends it for every tween
			// and also tweens vectors and colors.
			Send(t, "onupdate", t.from.x + (t.to.x - t.from.x) * p);
			break;
		}
	}

	static float PathLength(Vector3[] points) {
		float length = 0;
		for(int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
		return length;
	}

	// Position along the polyline at fraction p of its length.
	static Vector3 PathPoint(Vector3[] points, float p) {
		// Paths are followed as straight segments, not the curved spline iTween fits through the
		// points.
		float left = PathLength(points) * p;
		for(int i = 1; i < points.Length; i++) {
			float segment = Vector3.Distance(points[i - 1], points[i]);
			if(left <= segment && segment > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / segment);
			left -= segment;
		}
		return points[points.Length - 1];
	}

	static float Ease(object type, float p) {
		// Without an easetype the motion is linear, while iTween defaults to easeOutExpo.
		if(!(type is EaseType)) return p;
		switch((EaseType)type) {
		case EaseType.easeInCubic:
			return p * p * p;
		case EaseType.easeInOutBack:
			float s = 1.70158f * 1.525f;
			p *= 2;
			if(p < 1) return 0.5f * (p * p * ((s + 1) * p - s));
			p -= 2;
			return 0.5f * (p * p * ((s + 1) * p + s) + 2);
		default:
			return p;
		}
	}

	void Send(Tween t, string callback, object value) {
		string method = t.args[callback] as string;
		if(method == null) return;
		GameObject target = t.args[callback + "target"] as GameObject;
		(target != null ? target : gameObject).SendMessage(method, value ?? t.args[callback + "params"]);
	}

	void Update() {
		foreach(Tween t in tweens.ToArray()) {
			if(!tweens.Contains(t)) continue;
			float dt = t.args["ignoretimescale"] is bool && (bool)t.args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
			if(t.delay > 0) {
				t.delay -= dt;
				if(t.delay > 0) continue;
				dt = -t.delay;
			}
			if(!t.started) Begin(t);
			t.elapsed += dt;
			float p = t.time > 0 ? Mathf.Clamp01(t.elapsed / t.time) : 1;
			Apply(t, Ease(t.args["easetype"], t.reverse ? 1 - p : p));
			if(p < 1) continue;
			object loop = t.args["looptype"];
			if(loop is LoopType && (LoopType)loop != LoopType.none) {
				t.elapsed = 0;
				t.reverse = (LoopType)loop == LoopType.pingPong && !t.reverse;
				continue;
			}
			tweens.Remove(t);
			Send(t, "oncomplete", null);
		}
	}
}
