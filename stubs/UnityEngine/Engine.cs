// Stand-in for Unity's engine (UnityEngine): the player loop. Unity runs this itself; here the start calls
// Engine.Step() once a frame (60 a second). It keeps the scene's objects, sends the MonoBehaviour messages,
// runs coroutines, delayed destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_ToDestroy = new List<Object>();
		static readonly List<Behaviour> s_Deferred = new List<Behaviour>();
		static int s_Loading;
		static float s_FixedAccumulator;
		internal static readonly HashSet<string> AutoCoroutineMessages = new HashSet<string> { "Start", "OnTriggerEnter2D", "OnTriggerExit2D", "OnCollisionEnter2D", "OnCollisionExit2D" };

		/// <summary>Exceptions thrown by the game's scripts (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool InFrame { get; private set; }


		internal static void ReportException(Exception ex)
		{
			Exceptions.Add(ex);
			Console.Error.WriteLine("Exception: " + ex);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++)
				if (!s_Objects[i].destroyed) yield return s_Objects[i];
		}
		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void SetAsset(GameObject root, bool asset)
		{
			foreach (GameObject go in root.transform.SelfAndDescendants())
			{
				if (go.isAsset == asset) continue;
				go.isAsset = asset;
				if (asset) s_Objects.Remove(go); else s_Objects.Add(go);
			}
		}

		/// <summary>Resets the whole engine (tests start each from nothing).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) go.destroyed = true;
			s_Objects.Clear(); s_Coroutines.Clear(); s_ToDestroy.Clear(); s_Deferred.Clear();
			SceneManager.pending.Clear(); SceneManager.requested = -1; SceneManager.Loaded.Clear(); SceneManager.CurrentIndex = -1;
			s_Loading = 0; s_FixedAccumulator = 0f; InFrame = false;
			Time.timeScale = 1f; Time.time = 0f; Time.unscaledTime = 0f; Time.timeSinceLevelLoad = 0f; Time.frameCount = 0;
			Application.isQuitting = false;
			Exceptions.Clear();
			ResetHooks?.Invoke();
		}
		/// <summary>Other parts of the stand-in clear their static state here.</summary>
		public static event Action ResetHooks;

		// ---- lifecycle ----

		static IEnumerable<Behaviour> Behaviours(GameObject go) { return go.components.OfType<Behaviour>(); }

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isAsset || !(c is Behaviour b)) return;
			if (s_Loading > 0) { s_Deferred.Add(b); return; }
			if (go.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour mb) Messages.Invoke(mb, "Awake", null, false);
			}
			if (b.m_Enabled && !b.onEnabled && b.gameObject.activeInHierarchy && !b.destroyed)
			{
				b.onEnabled = true;
				if (b is MonoBehaviour mb) Messages.Invoke(mb, "OnEnable", null, false);
			}
		}

		static void Sleep(Behaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			if (b is MonoBehaviour mb) Messages.Invoke(mb, "OnDisable", null, false);
		}

		internal static List<GameObject> Snapshot(GameObject root)
		{
			return root.transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
		}

		/// <summary>After an active state or parent change: wake what became active, put to sleep what didn't stay.</summary>
		internal static void ActiveChanged(GameObject root, List<GameObject> activeBefore)
		{
			if (s_Loading > 0) return;
			var before = new HashSet<GameObject>(activeBefore);
			foreach (GameObject go in activeBefore)
				if (!go.activeInHierarchy)
				{
					foreach (Behaviour b in Behaviours(go).ToArray()) Sleep(b);
					s_Coroutines.RemoveAll(c => c.owner.gameObject == go);
				}
			if (root.isAsset) return;
			foreach (GameObject go in root.transform.SelfAndDescendants().ToArray())
				if (!go.isAsset && go.activeInHierarchy && !before.Contains(go))
					foreach (Behaviour b in Behaviours(go).ToArray()) Wake(b);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject.isAsset || s_Loading > 0 || !b.gameObject.activeInHierarchy) return;
			if (b.m_Enabled) Wake(b); else Sleep(b);
		}

		internal static void BeginLoading() { s_Loading++; }
		internal static void EndLoading()
		{
			if (--s_Loading > 0) return;
			var list = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (Behaviour b in list)
				if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void EndLoadingClone(GameObject clone)
		{
			if (clone != null)
				foreach (GameObject go in clone.transform.SelfAndDescendants())
					s_Deferred.AddRange(Behaviours(go));
			EndLoading();
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.persistent) DestroyNow(go);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float at)
		{
			if (obj.destroyAt >= 0f && obj.destroyAt <= at && s_ToDestroy.Contains(obj)) return;
			obj.destroyAt = at;
			if (!s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj);
			if (!InFrame && at <= Time.time) DestroyDue();
		}

		static void DestroyDue()
		{
			foreach (Object o in s_ToDestroy.ToArray())
				if (o.destroyAt <= Time.time + 1e-5f)
				{
					s_ToDestroy.Remove(o);
					if (!o.destroyed) DestroyNow(o);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				if (!ReferenceEquals(go.transform.parent, null)) go.transform.parent.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				s_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && !c.gameObject.isAsset)
				{
					Sleep(b);
					if (b.awoken && b is MonoBehaviour mb) Messages.Invoke(mb, "OnDestroy", null, false);
				}
				if (c is MonoBehaviour m)
				{
					s_Coroutines.RemoveAll(x => x.owner == m);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			if (owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.owner == owner && match(c)) { c.done = true; s_Coroutines.Remove(c); }
		}

		/// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { ReportException(ex); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; s_Coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds ws) { co.wait = 1; co.waitUntil = Time.time + ws.seconds; }
				else if (y is WaitForEndOfFrame) co.wait = 2;
				else if (y is WaitForFixedUpdate) co.wait = 3;
				else if (y is Coroutine other) { if (other.done) continue; co.wait = 4; co.waitingFor = other; }
				else if (y is AsyncOperation op) { if (op.isDone) continue; co.wait = 5; co.waitingOp = op; }
				else co.wait = 0;
				return;
			}
		}

		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.done || !s_Coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; s_Coroutines.Remove(co); continue; }
				if (ready(co)) Advance(co);
			}
		}

		// ---- the frame ----

		static void Broadcast(string message)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Enabled && mb.onEnabled && !mb.destroyed && mb.started && go.activeInHierarchy)
						Messages.Invoke(mb, message, null, false);
			}
		}

		static void CallStarts()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.started && mb.m_Enabled && mb.onEnabled && !mb.destroyed && go.activeInHierarchy)
					{
						mb.started = true;
						Messages.Invoke(mb, "Start", null, false);
					}
			}
		}

		/// <summary>One frame of 1/60 s (scaled by Time.timeScale).</summary>
		public static void Step()
		{
			InFrame = true;
			try
			{
				Time.frameCount++;
				Time.unscaledTime += Time.unscaledDeltaTime;
				float dt = Time.deltaTime;
				Time.time += dt;
				Time.timeSinceLevelLoad += dt;
				Input.EngineBeginFrame();

				CallStarts();
				s_FixedAccumulator += dt;
				// There is no cap on catch-up fixed steps here; Unity limits them through
				// Time.maximumDeltaTime.
				while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
				{
					s_FixedAccumulator -= Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try
					{
						Broadcast("FixedUpdate");
						Physics2D.EngineStep(Time.fixedDeltaTime);
						RunCoroutines(c => c.wait == 3);
					}
					finally { Time.inFixedStep = false; }
				}

				CallStarts();
				Broadcast("Update");
				RunCoroutines(c => c.lastFrame != Time.frameCount && (c.wait == 0
					|| (c.wait == 1 && Time.time + 1e-5f >= c.waitUntil)
					|| (c.wait == 4 && c.waitingFor.done)
					|| (c.wait == 5 && c.waitingOp.isDone)));
				Animator.EngineUpdate(Time.deltaTime);
				Broadcast("LateUpdate");
				// End-of-frame coroutines run here before the frame's due destroys. In Unity,
				// delayed destruction happens before rendering and WaitForEndOfFrame resumes after
				// it, so those coroutines already find the objects gone.
				RunCoroutines(c => c.wait == 2);
				DestroyDue();
				RunSceneLoads();
			}
			finally { InFrame = false; }
		}

		static void RunSceneLoads()
		{
			foreach (AsyncOperation op in SceneManager.pending.ToArray())
			{
				op.framesLoading++;
				// Every load here reaches 0.9 after three frames (0.3 a frame), whatever the
				// scene; in Unity the time depends on the load itself.
				op.progress = Mathf.Min(0.9f, op.framesLoading * 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation && SceneManager.requested < 0)
				{
					SceneManager.pending.Remove(op);
					SceneManager.requested = op.sceneIndex;
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (SceneManager.requested >= 0)
			{
				int index = SceneManager.requested;
				SceneManager.requested = -1;
				SceneManager.LoadNow(index);
			}
		}
	}
}
