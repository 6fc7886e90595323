// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
// A GameObject joins the loaded scene when it is made; Engine (Engine.cs) runs its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		// A clone is active, as one of a prefab asset is, and keeps the original's place.
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = source.Clone(null);
			copy.name = source.name + "(Clone)";
			copy.SetActive(true);
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unity runs Awake on an active clone during Instantiate. In this stub, Awake waits
			// for the next Engine.Frame.
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// The object is removed at once, while Unity defers Destroy to the end of the current
			// frame.
			obj.destroyed = true;
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			else
				foreach (Component part in ((GameObject)obj).GetComponentsInChildren(typeof(Transform)))
				{
					part.gameObject.destroyed = true;
					Engine.objects.Remove(part.gameObject);
				}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelf = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool active
		{
			get => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.active);
			set => activeSelf = value;
		}

		public void SetActive(bool value) => activeSelf = value;

		// Host side: adds a component without waking it; the frame loop gives it Awake and Start.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		/// <summary>
		/// Components on inactive children are included, unlike Unity, where this overload leaves
		/// them out.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = components.FindAll(type.IsInstanceOfType);
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.active);

		// Host side: how the physics stand-in sends OnTriggerEnter and OnCollisionEnter.
		public void SendMessage(string method, object value)
		{
			foreach (Component component in components.ToArray())
				Engine.Call(component, method, value);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components)
				if (!(component is Transform))
					copy.components.Add(component.CopyTo(copy));
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public Animation animation => gameObject.GetComponent<Animation>();
		public bool active { get => gameObject.active; set => gameObject.active = value; }

		public Component GetComponent(string type) => gameObject.components.Find(c => c.GetType().Name == type);

		internal Component CopyTo(GameObject owner)
		{
			// Fields are copied shallowly, so a reference into the original's hierarchy still
			// points there. Unity repoints such references to the matching parts of the clone.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	// Keeps its place relative to its parent, so children move and turn with it.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Transform GetChild(int index) => children[index];
		public int GetChildCount() => children.Count;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
	}
}
