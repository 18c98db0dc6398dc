// Stand-in for the engine's object model (UnityEngine): objects, components, scripts and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool mDestroyed, mIsAsset;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.mDestroyed, bNull = b is null || b.mDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Engine.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Copy(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DestroyObject(Object obj) { Engine.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> mComponents = new List<Component>();
		private bool mActiveSelf = true;

		public GameObject(string pName)
		{
			name = pName;
			Attach(new Transform());
			Engine.mObjects.Add(this);
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity's SetActive also runs OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { mActiveSelf = value; }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			mComponents.Add(c);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in mComponents) if (c is T && !c.mDestroyed) return c as T;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents) if (c is T && !c.mDestroyed) found.Add(c as T);
			return found.ToArray();
		}
		// This object first, then its children, depth first.
		public T[] GetComponentsInChildren<T>() where T : class
		{
			// Inactive children are included here; Unity's GetComponentsInChildren leaves out
			// components on inactive objects unless asked.
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.mChildren) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// An active object anywhere in the scene, by its name.
		public static GameObject Find(string pName)
		{
			// Compares whole names only; Unity's Find treats a name containing '/' as a path down
			// the hierarchy.
			foreach (GameObject go in Engine.mObjects) if (go.name == pName && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string pTag)
		{
			// An unknown tag gives an empty array here; Unity throws an exception for a tag that
			// is not defined.
			return Engine.mObjects.FindAll(go => go.tag == pTag && go.activeInHierarchy).ToArray();
		}

		// Calls the method on every script of this object.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) Engine.Call(script, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool mEnabled = true;
		/// <summary>
		/// Only the flag changes; Unity also runs OnEnable or OnDisable when enabled changes on a
		/// MonoBehaviour.
		/// </summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();

		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value.Normalized(); } }

		// Setting the parent keeps the local values.
		public Transform parent
		{
			get { return mParent; }
			// Unity differs: assigning parent there keeps the world position and changes the local
			// values.
			set
			{
				if (mParent is object) mParent.mChildren.Remove(this);
				mParent = value;
				if (value is object) value.mChildren.Add(this);
			}
		}

		public Vector3 position
		{
			get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value.Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return mParent is null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + mLocalRotation * Vector3.Scale(localScale, p);
			return mParent is null ? local : mParent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(mLocalRotation) * ((mParent is null ? p : mParent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}

		// Moves and turns in its own space.
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		// Turns about a world axis through a world point.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
