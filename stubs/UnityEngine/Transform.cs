// Stand-in for the Unity engine's Transform (UnityEngine): a local pose under a parent, with the
// world pose worked out from the chain of parents.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Stores each transform's pose relative to its parent and derives world position, rotation and
	/// scale by walking up the parent chain.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		internal void SetParentLocal(Transform value) {
			if(parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if(value != null) value.children.Add(this);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) {
			return position + rotation * Vector3.Scale(lossyScale, p);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }

		/// <summary>
		/// Only direct children are matched by name; Unity's Find also follows paths with slashes.
		/// </summary>
		public Transform Find(string name) {
			foreach(Transform child in children)
				if(child.name == name) return child;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
