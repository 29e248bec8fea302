// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only the members the game's scripts call, behaving as Unity does
// where the scripts depend on it. The life cycle itself is driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal virtual bool Dead => destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o == null);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && Dead;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object o) => Engine.Destroy(o);
		public static Object Instantiate(Object original) => Engine.Instantiate(original);
		public static Object FindObjectOfType(Type type) => Engine.FindObjectOfType(type);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool live;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshActive(this);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T));
			c.gameObject = this;
			components.Add(c);
			Engine.FillSerialized(c);
			if (!Engine.building && live) Engine.WakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		// Calls the named method on every component that has it, as Unity's SendMessage does.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToList())
			{
				var m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
				// A component without the method is skipped silently, and nothing is reported when
				// no component has it. Unity's SendMessage defaults to RequireReceiver and logs an
				// error in that case.
				if (m == null) continue;
				var ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, value) : Convert.ChangeType(value, ps[0].ParameterType);
				Engine.Guard(c, methodName, () => m.Invoke(c, ps.Length == 0 ? null : new[] { arg }));
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead => destroyed || gameObject is null || gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				// The child keeps its localPosition, so its world position moves with the new
				// parent. Setting Unity's Transform.parent keeps the world position and adjusts
				// the local one.
				parentTransform = value;
				value?.children.Add(this);
				Engine.RefreshActive(gameObject);
			}
		}

		// World position through the parents' scale and z rotation (the only rotation the scripts use).
		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
		}

		Vector3 TransformPoint(Vector3 p)
		{
			float r = localEulerAngles.z * Mathf.Deg2Rad, x = p.x * localScale.x, y = p.y * localScale.y;
			var q = localPosition + new Vector3(x * MathF.Cos(r) - y * MathF.Sin(r), x * MathF.Sin(r) + y * MathF.Cos(r), p.z * localScale.z);
			return parentTransform is null ? q : parentTransform.TransformPoint(q);
		}

		Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 d = (parentTransform is null ? w : parentTransform.InverseTransformPoint(w)) - localPosition;
			float r = -localEulerAngles.z * Mathf.Deg2Rad;
			float x = d.x * MathF.Cos(r) - d.y * MathF.Sin(r), y = d.x * MathF.Sin(r) + d.y * MathF.Cos(r);
			return new Vector3(x / localScale.x, y / localScale.y, d.z / localScale.z);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only a direct child's name matches. Unity's Transform.Find also accepts a
		/// slash-separated path into deeper children.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState;
		internal Dictionary<string, Action> callbacks;

		/// <summary>
		/// The coroutine starts even on an inactive object. Unity refuses to start a coroutine
		/// there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
