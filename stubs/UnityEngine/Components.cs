// Stand-in for the Unity engine's drawing, sound and sign-in parts (UnityEngine): there is no
// renderer, sound device or Game Center here, so these keep plain state and print what they show.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		/// <summary>Joins the meshes' vertices, each through its matrix, and their uvs.</summary>
		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			foreach(CombineInstance c in combine) {
				if(c.mesh == null) continue;
				foreach(Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint(p));
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray();
			uv = u.ToArray();
		}
		public void Optimize() { }
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		[NonSerialized] bool ownCopy;
		/// <summary>Reading gives the object its own copy of the shared mesh.</summary>
		public Mesh mesh {
			get {
				if(!ownCopy && sharedMesh != null)
					sharedMesh = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), uv = (Vector2[])sharedMesh.uv.Clone() };
				ownCopy = true;
				return sharedMesh;
			}
			set { sharedMesh = value; ownCopy = true; }
		}
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
		/// <summary>In front of the main camera and inside the screen.</summary>
		public bool isVisible {
			get {
				Camera cam = Camera.main;
				if(cam == null || !enabled || !gameObject.activeInHierarchy) return false;
				Vector3 p = cam.WorldToScreenPoint(transform.position);
				return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public class AudioListener : Behaviour { }

	/// <summary>Plays until Stop, or until the clip's length has run unless it loops.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, dopplerLevel = 1;
		public bool loop, playOnAwake = true;
		float started = -1;
		public bool isPlaying {
			get { return started >= 0 && clip != null && (loop || Time.realtimeSinceStartup - started < clip.length); }
		}
		public void Play() { started = Time.realtimeSinceStartup; }
		public void Stop() { started = -1; }
	}

	public class ParticleSystem : Component {
		public bool loop = true, playOnAwake = true;
		bool? playing;
		public bool isPlaying { get { return playing ?? playOnAwake; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationClip : Object { }

	public class Animation : Behaviour {
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Sign-in service: the local user is signed in at once; what it would show is printed.</summary>
	public static class Social {
		public class LocalUser {
			public bool authenticated;
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				callback(true);
			}
		}
		public static LocalUser localUser = new LocalUser();
		public static void ShowLeaderboardUI() { Console.WriteLine("Social: leaderboard shown"); }
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine("Social: score " + score + " reported to " + board);
			callback(true);
		}
	}
}
