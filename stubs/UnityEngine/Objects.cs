// Stand-in for the Unity engine: objects, components, behaviours and transforms (own code, not Unity's).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Instantiate, Destroy and DontDestroyOnLoad all cast their argument to GameObject, so a
		/// component throws InvalidCastException. Unity accepts components in all three.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.destroys.Add((GameObject)obj); }

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, asset, destroyed;

		public Transform transform { get; private set; }

		// Joins the loaded scene.
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { go = this };
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Engine.behaviours.Add(behaviour);
				if (activeInHierarchy) Engine.Wake(behaviour);
			}
			return component;
		}

		// Finds a component of type T or of a subclass.
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// The object first, then its children, depth first.
		public T GetComponentInChildren<T>()
		{
			// Searches inactive children as well, unlike Unity, whose default skips inactive
			// objects.
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		// The copy that Instantiate puts on the copied object.
		internal virtual Component CopyTo(GameObject target)
		{
			Component copy = (Component)MemberwiseClone();
			copy.go = target;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		internal override Component CopyTo(GameObject target)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(target);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	// Rotation is about Z only: a child's world position and angle follow its parent's.
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal float localAngle;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent != null) m_Parent.children.Remove(this);
				m_Parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		float angle { get { return m_Parent == null ? localAngle : m_Parent.angle + localAngle; } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + Turn(localPosition, m_Parent.angle); }
			set { localPosition = m_Parent == null ? value : Turn(value - m_Parent.position, -m_Parent.angle); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(new Vector3(0, 0, angle)); }
			set { localAngle = value.eulerAngles.z - (m_Parent == null ? 0 : m_Parent.angle); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 up
		{
			get { return Turn(new Vector3(0, 1, 0), angle); }
			set { eulerAngles = new Vector3(0, 0, Mathf.Atan2(-value.x, value.y) * 180 / Mathf.PI); }
		}

		public void Rotate(Vector3 eulers) { localAngle += eulers.z; }

		// A direct child, or null.
		public Transform FindChild(string name) { return children.Find(child => child.name == name); }

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		static Vector3 Turn(Vector3 v, float degrees)
		{
			float cos = (float)System.Math.Cos(degrees * Mathf.PI / 180), sin = (float)System.Math.Sin(degrees * Mathf.PI / 180);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
