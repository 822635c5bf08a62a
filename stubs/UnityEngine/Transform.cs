// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (position and scale, parent and children).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>World position = parent position + local position * parent lossy scale (no rotation).</summary>
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + Mul(_localPosition, _parent.lossyScale); }
			set { _localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale); }
		}

		/// <summary>Setting it keeps the world position and scale.</summary>
		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public void SetParent(Transform parent)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
			position = world;
			_localScale = parent == null ? scale : Div(scale, parent.lossyScale);
			if (parent != null && parent.gameObject._asset && !gameObject._asset)
				UnityHost.MakeAsset(gameObject);
			UnityHost.WakeAll();
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		public void SetAsFirstSibling()
		{
			// A root object keeps its place here, whereas Unity moves it to the top of the scene's
			// root order.
			if (_parent == null)
				return;
			_parent._children.Remove(this);
			_parent._children.Insert(0, this);
		}

		internal virtual void CopyFrom(Transform t)
		{
			_localPosition = t._localPosition;
			_localScale = t._localScale;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}

	/// <summary>The anchored position is the local position (anchors at the parent's pivot).</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(_localPosition.x, _localPosition.y); }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return _localPosition; } set { _localPosition = value; } }

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			RectTransform r = t as RectTransform;
			if (r != null)
			{
				sizeDelta = r.sizeDelta;
				pivot = r.pivot;
			}
		}
	}
}
