// Stand-in for Unity's player loop: the scene's objects, the script messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded ...), coroutines, deferred Destroy and level loading.
// The host (or a test) drives it: Engine.AddLevel to say how a level is built, Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;

		public static bool QuitRequested { get; private set; }

		// The frame time the loop advances each Step when none is given.
		public static float FrameTime = 1f / 30f;

		// Unity's Script Execution Order (project settings): scripts of a type given a lower number start before the
		// others of the same frame; the rest keep the order they came in.
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

		static int StartOrder(MonoBehaviour mb)
		{
			int order;
			return ExecutionOrder.TryGetValue(mb.GetType(), out order) ? order : 0;
		}

		public static void AddLevel(string name, Action build)
		{
			levels.RemoveAll(l => l.Key == name);
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static string LevelName(int index) { return levels[index].Key; }

		internal static IEnumerable<GameObject> SceneObjects() { return scene.ToArray(); }

		internal static void Register(GameObject go) { scene.Add(go); }

		internal static void Unregister(GameObject go)
		{
			go.isAsset = true;
			scene.Remove(go);
			foreach (Component c in go.components)
			{
				c.isAsset = true;
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.children)
				Unregister(child.gameObject);
		}

		public static void Step() { Step(FrameTime); }

		/// <summary>
		/// A frame here runs Start, Update, coroutines, LateUpdate and end-of-frame coroutines. No
		/// FixedUpdate, physics step or OnGUI runs, though Unity's loop has them.
		/// </summary>
		public static void Step(float deltaTime)
		{
			// The step passes into deltaTime uncapped, where Unity clamps deltaTime to
			// Time.maximumDeltaTime (a third of a second by default); for example Step(1f) at
			// timeScale 1 gives deltaTime 1.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.unscaledDeltaTime = deltaTime;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			DestroyDue();

			foreach (MonoBehaviour mb in behaviours.Where(b => !b.started).OrderBy(StartOrder).ToArray())
				if (!mb.started && mb.enableCalled && !mb.destroyed)
				{
					mb.started = true;
					Send(mb, "Start", null);
				}
			// Update and LateUpdate follow the order scripts were added, and Awake and OnEnable
			// run as components are added, so ExecutionOrder sorts only Start here; Unity's
			// setting orders those messages too.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enableCalled && !mb.destroyed)
					Send(mb, "Update", null);
			RunCoroutines(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enableCalled && !mb.destroyed)
					Send(mb, "LateUpdate", null);
			RunCoroutines(true);

			DestroyDue();
			if (pendingLevel != null)
				LoadPendingLevel();
		}

		// Objects destroyed during a level load are gone before the next frame's Start, as in Unity.
		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
				if (entry.Value <= Time.time)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
		}

		// Runs frames until the condition holds or the time is up; true when the condition held.
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (float t = 0f; t < seconds; t += FrameTime)
			{
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		// Destroys every object and forgets the levels, so a test starts from an empty scene.
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			levels.Clear();
			pendingLevel = null;
			QuitRequested = false;
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				Send(mb, "OnApplicationQuit", null);
			QuitRequested = true;
		}

		// Sends OnApplicationPause(paused) to every script, as a device going to the background would.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				Send(mb, "OnApplicationPause", paused);
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null && !go.dontDestroyOnLoad)
					DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			levels[index].Value();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.gameObject.activeInHierarchy)
					Send(mb, "OnLevelWasLoaded", index);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			behaviours.Add(mb);
			if (mb.gameObject.activeInHierarchy)
				Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableCalled = true;
				Send(mb, "OnEnable", null);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.enableCalled)
				return;
			mb.enableCalled = false;
			Send(mb, "OnDisable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.isAsset || mb.destroyed || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled)
				Activate(mb);
			else
				Deactivate(mb);
		}

		internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
		{
			List<MonoBehaviour> affected = new List<MonoBehaviour>();
			Collect(go, affected, true);
			foreach (MonoBehaviour mb in affected)
			{
				if (mb.destroyed)
					continue;
				if (nowActive)
					Activate(mb);
				else
				{
					Deactivate(mb);
					coroutines.RemoveAll(c => c.owner == mb);
				}
			}
		}

		static void Collect(GameObject go, List<MonoBehaviour> result, bool root)
		{
			if (go.isAsset || (!root && !go.activeSelf))
				return;
			foreach (Component c in go.components)
				if (c is MonoBehaviour)
					result.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, result, false);
		}

		// Brings a freshly built copy into the scene and wakes its scripts.
		internal static void AddToScene(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			AllObjects(root, all);
			foreach (GameObject go in all)
			{
				go.isAsset = false;
				foreach (Component c in go.components)
					c.isAsset = false;
				scene.Add(go);
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
			}
			foreach (GameObject go in all)
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour)
							Activate((MonoBehaviour)c);
		}

		static void AllObjects(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.transform.children)
				AllObjects(child.gameObject, result);
		}

		internal static void QueueDestroy(Object obj, float when)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform))
						DestroyNow(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				scene.Remove(go);
				go.transform.destroyed = true;
				go.destroyed = true;
				return;
			}
			Component component = obj as Component;
			if (component is Transform)
			{
				DestroyNow(component.gameObject);
				return;
			}
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null && !mb.isAsset)
			{
				Deactivate(mb);
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.awoken)
					Send(mb, "OnDestroy", null);
				behaviours.Remove(mb);
			}
			if (component != null && component.gameObject != null)
				component.gameObject.components.Remove(component);
			obj.destroyed = true;
		}

		// Calls a script message by name (any visibility, inherited ones too); false when the script has no such method.
		internal static bool Send(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName);
			if (method == null)
				return false;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new object[] { value };
			try
			{
				IEnumerator routine = method.Invoke(mb, args) as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			methods[key] = found;
			return found;
		}

		internal static IEnumerator InvokeForRoutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return (IEnumerator)method.Invoke(mb, method.GetParameters().Length == 0 ? null : new object[] { value });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.methodName = methodName;
			c.stack.Add(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner != owner)
					continue;
				bool match = routine != null ? c.stack[0] == routine
					: coroutine != null ? c == coroutine
					: methodName != null ? c.methodName == methodName
					: true;
				if (match)
				{
					c.done = true;
					coroutines.Remove(c);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.endOfFrame != endOfFrame)
					continue;
				if (c.waitFor != null && !c.waitFor.done)
					continue;
				if (c.resumeTime > Time.time || c.resumeFrame > Time.frameCount)
					continue;
				Advance(c);
			}
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			c.endOfFrame = false;
			c.resumeTime = 0f;
			c.resumeFrame = 0;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack[c.stack.Count - 1];
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					c.stack.Clear();
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Remove(top);
					continue;
				}
				object yielded = top.Current;
				if (yielded is WaitForSeconds)
					c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				else if (yielded is WaitForEndOfFrame)
					c.endOfFrame = true;
				else if (yielded is Coroutine)
					c.waitFor = (Coroutine)yielded;
				else if (yielded is IEnumerator)
				{
					c.stack.Add((IEnumerator)yielded);
					continue;
				}
				else
					c.resumeFrame = Time.frameCount + 1;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}
	}
}
