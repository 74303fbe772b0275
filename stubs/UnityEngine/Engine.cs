// Stand-in for Unity's player loop: the engine's internal state, messages, coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		private enum Phase { Fixed, Update, EndOfFrame }

		private sealed class Pending { public Object target; public float time; }
		private sealed class Invocation { public MonoBehaviour owner; public string method; public float time; }
		private sealed class Load { public string level; public bool additive; public AsyncOperation operation; }
		private sealed class Deferral : IDisposable
		{
			public void Dispose()
			{
				if (--s_defer > 0) return;
				List<MonoBehaviour> pending = new List<MonoBehaviour>(s_pendingAwake);
				s_pendingAwake.Clear();
				foreach (MonoBehaviour mb in pending) Awaken(mb);
			}
		}

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Pending> s_destroys = new List<Pending>();
		private static readonly List<Invocation> s_invokes = new List<Invocation>();
		private static readonly List<Load> s_loads = new List<Load>();
		private static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly List<string> s_sceneIndex = new List<string>();
		private static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		private static readonly Dictionary<Type, MethodInfo> s_renderImages = new Dictionary<Type, MethodInfo>();
		private static int s_defer;
		internal static bool creatingAsset;

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) s_objects.Add(go);
		}

		internal static List<GameObject> SceneObjects() { return s_objects.FindAll(go => !go.destroyed); }

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) all.Add(mb);
			return all;
		}

		private static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>While a scene or a copy is being built, Awake waits until all of it exists, as in Unity.</summary>
		internal static IDisposable DeferAwake()
		{
			s_defer++;
			return new Deferral();
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
			AwakeOrDefer(mb);
		}

		private static void AwakeOrDefer(MonoBehaviour mb)
		{
			if (s_defer > 0) s_pendingAwake.Add(mb);
			else Awaken(mb);
		}

		private static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Invoke(mb, "Awake", null);
			if (Running(mb)) Invoke(mb, "OnEnable", null);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (mb.gameObject != go && !mb.gameObject.activeSelf) continue;
				if (active)
				{
					if (!mb.awoken) AwakeOrDefer(mb);
					else if (mb.enabled) Invoke(mb, "OnEnable", null);
				}
				else if (mb.awoken)
				{
					if (mb.enabled) Invoke(mb, "OnDisable", null);
					StopCoroutines(mb, co => true);
				}
			}
		}

		private static MethodInfo Find(Type type, string name, bool withArgument)
		{
			if (s_methods.TryGetValue((type, name, withArgument), out MethodInfo cached)) return cached;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.ContainsGenericParameters) continue;
					if (best == null || (m.GetParameters().Length == 1) == withArgument) best = m;
				}
			}
			return s_methods[(type, name, withArgument)] = best;
		}

		/// <summary>Calls the named method, private ones included; the result, or null when there is none.</summary>
		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value != null);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>Sends a message: a method returning IEnumerator is started as a coroutine. False when no method has the name.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object value)
		{
			if (Find(mb.GetType(), name, value != null) == null) return false;
			if (Call(mb, name, value) is IEnumerator routine && !mb.destroyed) StartCoroutine(mb, routine, null);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				s_coroutines.Remove(co);
				return;
			}
			object wait = co.routine.Current;
			if (wait is IEnumerator nested) wait = StartCoroutine(co.owner, nested, null);
			co.wait = wait;
			co.frame = Time.frameCount;
			if (wait is WaitForSeconds seconds) co.resumeAt = Time.time + seconds.seconds;
		}

		private static bool Ready(Coroutine co, Phase phase)
		{
			bool later = Time.frameCount > co.frame;
			switch (co.wait)
			{
			case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
			case WaitForFixedUpdate _: return phase == Phase.Fixed && later;
			case WaitForSeconds _: return phase == Phase.Update && later && Time.time >= co.resumeAt;
			case Coroutine other: return phase == Phase.Update && other.done;
			case AsyncOperation operation: return phase == Phase.Update && later && operation.isDone;
			case WWW www: return phase == Phase.Update && later && www.isDone;
			default: return phase == Phase.Update && later;
			}
		}

		private static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.done && Ready(co, phase)) Step(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.owner != (object)owner || !match(co)) continue;
				co.done = true;
				s_coroutines.Remove(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Exists(i => i.owner == (object)owner && i.method == method);
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (i.owner.destroyed) { s_invokes.Remove(i); continue; }
				if (Time.time < i.time || !i.owner.gameObject.activeInHierarchy) continue;
				s_invokes.Remove(i);
				Invoke(i.owner, i.method, null);
			}
		}

		internal static void QueueDestroy(Object target, float time)
		{
			s_destroys.Add(new Pending { target = target, time = time });
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed) return;
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) Retire(mb, active);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.Detach();
				go.destroyed = true;
				s_objects.Remove(go);
			}
			else if (target is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (target is Component c)
			{
				if (c is MonoBehaviour mb) Retire(mb, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				target.destroyed = true;
			}
		}

		private static void Retire(MonoBehaviour mb, bool active)
		{
			StopCoroutines(mb, co => true);
			CancelInvoke(mb, null);
			if (!mb.awoken) return;
			if (active && mb.enabled) Invoke(mb, "OnDisable", null);
			Invoke(mb, "OnDestroy", null);
		}

		private static void ProcessDestroys()
		{
			foreach (Pending p in s_destroys.ToArray())
			{
				if (p.time > Time.time) continue;
				s_destroys.Remove(p);
				DestroyNow(p.target);
			}
		}

		internal static void RegisterScene(string level, Action build)
		{
			s_scenes[level] = build;
			SceneIndex(level);
		}

		internal static int SceneIndex(string level)
		{
			if (!s_sceneIndex.Contains(level)) s_sceneIndex.Add(level);
			return s_sceneIndex.IndexOf(level);
		}

		internal static string SceneName(int index) { return s_sceneIndex[index]; }

		internal static AsyncOperation QueueLoad(string level, bool additive, bool async)
		{
			Load load = new Load { level = level, additive = additive, operation = async ? new AsyncOperation() : null };
			s_loads.Add(load);
			return load.operation;
		}

		/// <summary>
		/// An asynchronous load reaches 0.9 over a few frames, then the scene switches at the end of a frame and it is done.
		/// A load asked for between frames, as the host's input does, happens before the next frame runs.
		/// </summary>
		private static void ProcessLoads(bool endOfFrame)
		{
			foreach (Load load in s_loads.ToArray())
			{
				if (!endOfFrame && load.operation != null) continue;
				if (load.operation != null && load.operation.progress < 0.9f)
				{
					// Progress grows by a fixed 0.3 at each frame end (0.3, 0.6, then 0.9), and
					// the switch comes at the fourth frame end; Unity's progress follows the
					// actual loading.
					load.operation.progress = Math.Min(0.9f, load.operation.progress + 0.3f);
					continue;
				}
				s_loads.Remove(load);
				LoadNow(load.level, load.additive);
				if (load.operation != null)
				{
					load.operation.progress = 1f;
					load.operation.isDone = true;
				}
			}
		}

		private static void LoadNow(string level, bool additive)
		{
			int index = SceneIndex(level);
			if (!additive)
			{
				foreach (GameObject go in SceneObjects())
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				Application.loadedLevelName = level;
				Application.loadedLevel = index;
			}
			List<MonoBehaviour> survivors = Behaviours();
			Host.OnLevelLoaded(level, additive);
			using (DeferAwake())
			{
				if (s_scenes.TryGetValue(level, out Action build)) build();
			}
			if (additive) return;
			foreach (MonoBehaviour mb in survivors)
				if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Invoke(mb, "OnLevelWasLoaded", index);
		}

		private static void Starts()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !Running(mb)) continue;
				mb.started = true;
				Invoke(mb, "Start", null);
			}
		}

		/// <summary>To every running behaviour; the per-frame messages only to those that have started.</summary>
		internal static void SendToAll(string message, bool startedOnly = true, object value = null)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if ((mb.started || !startedOnly) && Running(mb)) Invoke(mb, message, value);
		}

		private static List<MonoBehaviour> Scripts(Camera camera)
		{
			return camera.gameObject.components.FindAll(c => c is MonoBehaviour mb && Running(mb)).ConvertAll(c => (MonoBehaviour)c);
		}

		/// <summary>The type's OnRenderImage(RenderTexture, RenderTexture), its own or inherited; null when it has none.</summary>
		private static MethodInfo RenderImage(Type type)
		{
			if (s_renderImages.TryGetValue(type, out MethodInfo cached)) return cached;
			Type[] images = { typeof(RenderTexture), typeof(RenderTexture) };
			MethodInfo found = null;
			for (Type t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, images, null);
			return s_renderImages[type] = found;
		}

		/// <summary>
		/// Each enabled camera renders: its object's scripts get OnPreCull, OnPreRender, then OnRenderImage in
		/// component order, each one's destination the next one's source and the last one's the screen (null).
		/// </summary>
		private static void Render()
		{
			// Cameras render in the order allCameras returns; Unity sorts them by depth.
			foreach (Camera camera in Camera.allCameras)
			{
				if (!camera.isActiveAndEnabled) continue;
				Camera.current = camera;
				foreach (MonoBehaviour mb in Scripts(camera)) Invoke(mb, "OnPreCull", null);
				foreach (MonoBehaviour mb in Scripts(camera)) Invoke(mb, "OnPreRender", null);
				int width = (int)(camera.rect.width * Screen.width), height = (int)(camera.rect.height * Screen.height);
				// The first effect's source is a new blank texture with nothing drawn into it,
				// unlike Unity, where it holds the camera's image.
				RenderTexture source = new RenderTexture(width, height, 24);
				List<(MonoBehaviour, MethodInfo)> effects = new List<(MonoBehaviour, MethodInfo)>();
				foreach (MonoBehaviour mb in Scripts(camera))
				{
					MethodInfo m = RenderImage(mb.GetType());
					if (m != null) effects.Add((mb, m));
				}
				for (int i = 0; i < effects.Count; i++)
				{
					RenderTexture destination = i == effects.Count - 1 ? null : RenderTexture.GetTemporary(width, height);
					try
					{
						effects[i].Item2.Invoke(effects[i].Item1, new object[] { source, destination });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					source = destination;
				}
			}
			Camera.current = null;
		}

		internal static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly fixedDeltaTime and gets exactly one FixedUpdate; Unity
			// measures deltaTime from the real clock and runs FixedUpdate zero or more times per
			// frame.
			Time.deltaTime = Time.fixedDeltaTime;
			Time.time += Time.deltaTime;
			ProcessLoads(false);
			Starts();
			SendToAll("FixedUpdate");
			RunCoroutines(Phase.Fixed);
			Starts();
			SendToAll("Update");
			RunCoroutines(Phase.Update);
			RunInvokes();
			SendToAll("LateUpdate");
			Render();
			SendToAll("OnGUI");
			RunCoroutines(Phase.EndOfFrame);
			// Destroyed objects leave only after rendering, OnGUI and end-of-frame coroutines;
			// Unity removes them after the Update loop but before rendering.
			ProcessDestroys();
			ProcessLoads(true);
		}

		internal static bool Idle() { return s_loads.Count == 0 && s_coroutines.Count == 0; }

		internal static void Clear()
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null) DestroyNow(go);
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_invokes.Clear();
			s_loads.Clear();
			s_pendingAwake.Clear();
			s_scenes.Clear();
			s_sceneIndex.Clear();
			s_defer = 0;
		}
	}
}
