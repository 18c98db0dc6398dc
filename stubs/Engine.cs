// Stand-in for the engine's player loop (UnityEngine): the fixed step, the scripts' lifecycle calls,
// trigger events, copying and destroying objects, input, time, screen and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> mObjects = new List<GameObject>();
		private static List<Object> mToDestroy = new List<Object>();
		private static List<(BoxCollider, BoxCollider)> mOverlaps = new List<(BoxCollider, BoxCollider)>();
		private static Dictionary<(Type, string), MethodInfo> mMethods = new Dictionary<(Type, string), MethodInfo>();
		internal static int mPendingLevel = -1;

		/// <summary>Builds the objects of a scene; the start sets it.</summary>
		public static Action<int> mSceneBuilder;
		public static int mLoadedLevel;

		/// <summary>Every scene object goes, then the builder makes the new scene's.</summary>
		public static void LoadScene(int pIndex)
		{
			foreach (GameObject go in mObjects.ToArray()) MarkDestroyed(go);
			mObjects.Clear();
			mToDestroy.Clear();
			mOverlaps.Clear();
			mPendingLevel = -1;
			mLoadedLevel = pIndex;
			if (mSceneBuilder != null) mSceneBuilder(pIndex);
		}

		/// <summary>One fixed step; returns true when it loaded another scene at its end.</summary>
		public static bool Step()
		{
			// Each step calls FixedUpdate exactly once and then Update once. In Unity, the number
			// of FixedUpdate calls in a frame depends on how long the frame took.
			RunStarts();
			Broadcast("FixedUpdate");
			RunStarts();
			CheckTriggers();
			RunStarts();
			Broadcast("Update");
			Broadcast("LateUpdate");
			foreach (Object obj in mToDestroy.ToArray()) Remove(obj);
			mToDestroy.Clear();
			Input.EndStep();
			if (mPendingLevel < 0) return false;
			LoadScene(mPendingLevel);
			return true;
		}

		private static bool Alive(Component c)
		{
			return !c.mDestroyed && !c.gameObject.mDestroyed && !mToDestroy.Contains(c) && !mToDestroy.Contains(c.gameObject)
				&& c.gameObject.activeInHierarchy && (c.transform.parent is null || Alive(c.transform.parent));
		}

		private static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in mObjects.ToArray())
				foreach (Component c in go.mComponents.ToArray())
					if (c is T && Alive(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add((T)c);
			return found;
		}

		// Start once for every enabled script of an active object, before its first update.
		private static void RunStarts()
		{
			List<MonoBehaviour> pending;
			while ((pending = Live<MonoBehaviour>().FindAll(s => !s.mStarted)).Count > 0)
				foreach (MonoBehaviour script in pending)
				{
					script.mStarted = true;
					Call(script, "Start", null);
				}
		}

		private static void Broadcast(string pMethod)
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour>())
				if (script.mStarted && script.enabled && Alive(script)) Call(script, pMethod, null);
		}

		// Calls a method of any access by name, as the engine calls lifecycle and message methods.
		internal static void Call(MonoBehaviour pScript, string pMethod, object pValue)
		{
			Type type = pScript.GetType();
			MethodInfo method;
			if (!mMethods.TryGetValue((type, pMethod), out method))
			{
				for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == pMethod && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { method = m; break; }
				mMethods[(type, pMethod)] = method;
			}
			if (method == null) return;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type wanted = parameters[0].ParameterType;
				args = new object[] { pValue is string && wanted != typeof(string) ? Convert.ChangeType(pValue, wanted, CultureInfo.InvariantCulture) : pValue };
			}
			try { method.Invoke(pScript, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static Object Copy(Object pOriginal, Vector3? pPosition, Quaternion? pRotation)
		{
			if (pOriginal is null) throw new ArgumentException("The object to instantiate is null.");
			GameObject source = pOriginal as GameObject ?? ((Component)pOriginal).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (pPosition.HasValue)
			{
				copy.transform.position = pPosition.Value;
				copy.transform.rotation = pRotation.Value;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return map[pOriginal];
		}

		private static GameObject CopyTree(GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
		{
			GameObject copy = new GameObject(pSource.name);
			copy.tag = pSource.tag;
			copy.SetActive(pSource.activeSelf);
			Transform from = pSource.transform, to = copy.transform;
			pMap[pSource] = copy;
			pMap[from] = to;
			to.parent = pParent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in pSource.mComponents)
				if (!(c is Transform) && !c.mDestroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.Attach(cc);
					pMap[c] = cc;
				}
			foreach (Transform child in from.mChildren) CopyTree(child.gameObject, to, pMap);
			return copy;
		}

		// Only public fields and those marked [SerializeField] are copied; the rest start fresh.
		// References into the copied tree point at their copies.
		private static void CopyFields(Component pFrom, Component pTo, Dictionary<Object, Object> pMap)
		{
			for (Type t = pFrom.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false))
					{
						object value = f.GetValue(pFrom);
						Object mapped;
						if (value is Object && pMap.TryGetValue((Object)value, out mapped)) value = mapped;
						f.SetValue(pTo, value);
					}
		}

		// Takes effect at the end of the step; null is ignored and assets are refused.
		internal static void Destroy(Object pObj)
		{
			if (pObj is null || pObj.mDestroyed) return;
			if (pObj.mIsAsset || (pObj is Component && ((Component)pObj).gameObject.mIsAsset))
			{
				Debug.LogError("Destroying assets is not permitted: " + pObj.name + " came from Resources.");
				return;
			}
			if (!mToDestroy.Contains(pObj)) mToDestroy.Add(pObj);
		}

		private static void Remove(Object pObj)
		{
			if (pObj is Component)
			{
				Component c = (Component)pObj;
				c.gameObject.mComponents.Remove(c);
				c.mDestroyed = true;
				return;
			}
			GameObject go = (GameObject)pObj;
			go.transform.parent = null;
			MarkDestroyed(go);
		}

		internal static void MarkDestroyed(GameObject pObj)
		{
			pObj.mDestroyed = true;
			mObjects.Remove(pObj);
			foreach (Component c in pObj.mComponents) c.mDestroyed = true;
			foreach (Transform child in pObj.transform.mChildren.ToArray()) MarkDestroyed(child.gameObject);
		}

		// Where the world boxes of two colliders start or stop overlapping, both objects' scripts
		// hear of it.
		private static void CheckTriggers()
		{
			// Any two live, enabled box colliders whose boxes overlap get trigger messages here.
			// Unity sends them only when one of the pair is marked as a trigger and a rigidbody is
			// involved. Other collider shapes never get trigger messages here.
			List<BoxCollider> colliders = Live<BoxCollider>();
			List<(BoxCollider, BoxCollider)> now = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
			foreach ((BoxCollider a, BoxCollider b) in now)
				if (!mOverlaps.Contains((a, b))) SendPair(a, b, "OnTriggerEnter");
			foreach ((BoxCollider a, BoxCollider b) in mOverlaps)
				if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b)) SendPair(a, b, "OnTriggerExit");
			mOverlaps = now;
		}

		private static void SendPair(BoxCollider a, BoxCollider b, string pMethod)
		{
			foreach (MonoBehaviour s in a.GetComponents<MonoBehaviour>()) if (Alive(s)) Call(s, pMethod, b);
			foreach (MonoBehaviour s in b.GetComponents<MonoBehaviour>()) if (Alive(s)) Call(s, pMethod, a);
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Always 0.02 here, the same as the fixed step, while in Unity deltaTime is the length of
		/// the frame just finished and varies from frame to frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 pPosition, TouchPhase pPhase) { position = pPosition; phase = pPhase; }
	}

	/// <summary>The start sets keys and touches step by step.</summary>
	public static class Input
	{
		private static HashSet<KeyCode> mHeld = new HashSet<KeyCode>(), mReleased = new HashSet<KeyCode>();
		private static Touch[] mTouches = new Touch[0];

		public static bool GetKey(KeyCode key) { return mHeld.Contains(key); }
		// True in the one step in which the key is let go.
		public static bool GetKeyUp(KeyCode key) { return mReleased.Contains(key); }
		public static int touchCount { get { return mTouches.Length; } }
		public static Touch GetTouch(int index) { return mTouches[index]; }

		public static void SetKey(KeyCode pKey, bool pDown)
		{
			if (pDown) mHeld.Add(pKey);
			else if (mHeld.Remove(pKey)) mReleased.Add(pKey);
		}
		public static void SetTouches(params Touch[] pTouches) { mTouches = pTouches; }
		internal static void EndStep() { mReleased.Clear(); }
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		// The game's own platform, so the plugin calls reach the plugin stand-in.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// The start loads the scene at the end of the step.
		public static void LoadLevel(int index) { Engine.mPendingLevel = index; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url + " (nothing is opened)"); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 here, whatever the display. In Unity these give the real screen or
		/// window size in pixels.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		/// <summary>
		/// Only stores the value here. In Unity, setting it changes whether the device may dim and
		/// sleep.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class GL
	{
		// Nothing is drawn, so there is nothing to clear.
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
