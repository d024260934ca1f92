// Stand-in for Unity's engine: Transform (hierarchy, positions and scales; euler angles are only stored).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Vector3 localScaleValue = Vector3.one;
		internal Vector3 localEulerAngles;

		internal Transform() { }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get
			{
				Vector3 worldPosition, worldScale;
				GetWorld(out worldPosition, out worldScale);
				return worldPosition;
			}
			set
			{
				if (parentTransform == null) { localPositionValue = value; return; }
				Vector3 parentPosition, parentScale;
				parentTransform.GetWorld(out parentPosition, out parentScale);
				localPositionValue = new Vector3(Divide(value.x - parentPosition.x, parentScale.x), Divide(value.y - parentPosition.y, parentScale.y), Divide(value.z - parentPosition.z, parentScale.z));
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return localScaleValue;
				Vector3 parentScale = parentTransform.lossyScale;
				return new Vector3(parentScale.x * localScaleValue.x, parentScale.y * localScaleValue.y, parentScale.z * localScaleValue.z);
			}
		}

		/// <summary>
		/// World angles are the parent's plus the local ones, component by component. This matches
		/// Unity only when rotations are about a single axis.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		// World position and lossy scale in one walk up the parents.
		internal void GetWorld(out Vector3 worldPosition, out Vector3 worldScale)
		{
			if (parentTransform == null) { worldPosition = localPositionValue; worldScale = localScaleValue; return; }
			Vector3 parentPosition, parentScale;
			parentTransform.GetWorld(out parentPosition, out parentScale);
			worldPosition = new Vector3(parentPosition.x + parentScale.x * localPositionValue.x, parentPosition.y + parentScale.y * localPositionValue.y, parentPosition.z + parentScale.z * localPositionValue.z);
			worldScale = new Vector3(parentScale.x * localScaleValue.x, parentScale.y * localScaleValue.y, parentScale.z * localScaleValue.z);
		}

		private static float Divide(float numerator, float denominator)
		{
			return denominator == 0f ? 0f : numerator / denominator;
		}

		// Keeps world position, scale and angles, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Transform newParent = value;
				if (newParent == parentTransform) return;
				for (Transform ancestor = newParent; ancestor != null; ancestor = ancestor.parentTransform)
					if (ancestor == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }

				bool wasActive = owner.activeInHierarchy;
				Vector3 worldPosition = position, worldScale = lossyScale, worldEulerAngles = eulerAngles;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = newParent;
				if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
				position = worldPosition;
				if (newParent == null) localScaleValue = worldScale;
				else
				{
					Vector3 parentScale = newParent.lossyScale;
					localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				}
				eulerAngles = worldEulerAngles;
				if (owner.activeInHierarchy != wasActive) Lifecycle.RefreshSubtree(owner);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Direct child by name; "a/b" walks down a path.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in current.children)
					if (child.owner.name == part) { found = child; break; }
				if (found == null) return null;
				current = found;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}
	}
}
