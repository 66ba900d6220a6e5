// Stand-in for the engine's Transform (not the engine): the hierarchy, and local and world position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform() { }

		/// <summary>Setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 __position = position;
				Quaternion __rotation = rotation;
				Vector3 __scale = lossyScale;
				if (_parent != null)
					_parent._children.Remove(this);
				_parent = value;
				if (_parent != null)
					_parent._children.Add(this);
				position = __position;
				rotation = __rotation;
				Vector3 __parentScale = _parent != null ? _parent.lossyScale : Vector3.one;
				_localScale = new Vector3(__scale.x / __parentScale.x, __scale.y / __parentScale.y, __scale.z / __parentScale.z);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return _children.Count; } }

		public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }

		/// <summary>The child at that path ("A/B"), inactive ones included, else null.</summary>
		public Transform Find(string __path)
		{
			Transform __t = this;
			foreach (string __part in __path.Split('/'))
			{
				Transform __next = null;
				foreach (Transform __child in __t._children)
				{
					if (__child.name == __part)
					{
						__next = __child;
						break;
					}
				}
				if (__next == null)
					return null;
				__t = __next;
			}
			return __t;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Internal here, where the engine's lossyScale is a public read-only property. It is also
		/// the plain product of the local scales and ignores rotation, so under a rotated parent
		/// with uneven scale it need not match the engine's value.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		/// <summary>A point from this transform's space to world space.</summary>
		public Vector3 TransformPoint(Vector3 __point)
		{
			Vector3 __p = _localPosition + _localRotation * Vector3.Scale(_localScale, __point);
			return _parent == null ? __p : _parent.TransformPoint(__p);
		}

		/// <summary>A point from world space to this transform's space.</summary>
		public Vector3 InverseTransformPoint(Vector3 __point)
		{
			Vector3 __p = _parent == null ? __point : _parent.InverseTransformPoint(__point);
			__p = Quaternion.Inverse(_localRotation) * (__p - _localPosition);
			return new Vector3(__p.x / _localScale.x, __p.y / _localScale.y, __p.z / _localScale.z);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 __local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? __local : _parent.localToWorldMatrix * __local;
			}
		}
	}
}
