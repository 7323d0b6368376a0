// Stand-in for the engine's object model (UnityEngine): game objects, components and their
// lifecycle, run by Engine.Step. Not the engine: nothing is rendered or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o) => Engine.Destroy(o);
		/// <summary>
		/// The argument is cast to GameObject, so passing a Component throws InvalidCastException
		/// here. Unity instead clones the component's whole object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Engine.Find<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public Camera camera => GetComponent<Camera>();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was)
				Engine.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds the [RequireComponent] types first; wakes the component when active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy)
				Engine.Wake(m);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(m, methodName, value);
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Matches only a direct child, by its exact name. Unity's Transform.Find also accepts
		/// paths such as a/b.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent(Transform parent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
			position = p;
			rotation = r;
		}

		public Vector3 position
		{
			// localScale never enters the world position here, whereas Unity scales localPosition
			// by the parent's scale first.
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					Engine.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartRoutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			return Engine.StartRoutine(this, (System.Collections.IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
	}

	public class Coroutine { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.Find<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		/// <summary>As an orthographic camera: viewport (0..1) to world, z along the view.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			// The camera is always treated as orthographic, with Screen's fixed size giving the
			// aspect. A Unity camera also handles perspective, which is its default mode, and
			// starts with an orthographicSize of 5 rather than 1.
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return transform.position + transform.right * ((p.x - 0.5f) * 2 * w) + transform.up * ((p.y - 0.5f) * 2 * h) + transform.forward * p.z;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// These are plain fields: nothing here moves the transform by them, unlike Unity's
		/// physics.
		/// </summary>
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Behaviour { }

	public static class Physics
	{
		/// <summary>Enabled colliders on active objects whose position lies within the radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.Find<Collider>().Where(c => c.enabled && (c.transform.position - position).magnitude <= radius).ToArray();
	}
}
