// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour, ScriptableObject): destroyed objects equal null, messages and coroutines are run by
// Engine (Engine.cs), Instantiate copies a hierarchy and remaps references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		[SerializeField] string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = !Alive(x), yn = !Alive(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = Engine.Clone(source, position, rotation);
			if (original is GameObject) return copy as T;
			return copy.GetComponent(original.GetType()) as T;
		}

		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			if (go.transform.parent == null) go.persistent = true;
			else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.enabled)) return t;
			return null;
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour && m_GameObject != null) Engine.Refresh(m_GameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.InvokeRepeating(this, methodName, time, repeatRate); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; set; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, persistent, asset;
		Transform m_Transform;
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }

		/// <summary>As Unity's: a RectTransform among the types becomes the object's transform.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			m_Transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(m_Transform);
			Engine.Register(this);
			foreach (Type t in types)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelf || t.gameObject.asset) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		internal Component AttachCopy(Type type)
		{
			Component c = type == typeof(Transform) || type == typeof(RectTransform) ? m_Transform : (Component)Activator.CreateInstance(type, true);
			if (c != m_Transform) Attach(c);
			return c;
		}

		internal void SetTransform(Transform t)
		{
			components.Remove(m_Transform);
			m_Transform = t;
			t.m_GameObject = this;
			components.Insert(0, t);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(m_Transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x && !c.m_Destroyed) found.Add(x);
			foreach (Transform child in t.children) Collect(child, found);
		}

		/// <summary>
		/// Matches only the whole name, while Unity's Find also takes a path with '/' separators.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws for an undefined
		/// tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

		public Vector3 position
		{
			// Parent rotation plays no part in the world position here, only the parent's position
			// and scale, whereas Unity also rotates the local position by the parent's rotation.
			get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
			set
			{
				if (m_Parent == null) { localPosition = value; return; }
				Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
				localPosition = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
			}
		}

		public Vector3 eulerAngles
		{
			// World angles are the sum of the parents' Euler angles, which agrees with Unity's
			// quaternion composition only for rotations about a single axis.
			get { return m_Parent == null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
			set { eulerAngles = value.euler; }
		}

		/// <summary>Keeps the world position, as Unity's SetParent(parent) does.</summary>
		public void SetParent(Transform newParent)
		{
			// Only world position and scale are kept; localEulerAngles stays as it was, so the
			// world rotation changes with the new parent, unlike Unity, which keeps world rotation
			// too.
			Vector3 world = position, scale = lossyScale;
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
			if (newParent != null)
			{
				Vector3 ps = newParent.lossyScale;
				localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
			}
			else localScale = scale;
			if (newParent != null && gameObject.persistent) gameObject.persistent = false;
			Engine.Refresh(gameObject);
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		/// <summary>
		/// Moves in world space, whereas Unity's Translate(Vector3) moves along the object's own
		/// axes by default.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + translation; }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Built from sizeDelta alone as if centred on the pivot, while Unity's rect also depends
		/// on the anchors and pivot.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int lastFrame = -1;
		internal bool done;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Something a coroutine waits on until it is done (AsyncOperation, WWW).</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : CustomYieldInstruction
	{
		public override bool keepWaiting { get { return !isDone; } }
		internal string sceneName;
		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
}
