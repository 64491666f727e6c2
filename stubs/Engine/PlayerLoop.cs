// Stand-in for Unity's native player loop (engine internals; not rebuilt): live objects, activation, magic methods, the frame, destruction, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        // Objects created while a scene or prefab is built, or a copy is made: their callbacks wait until it is done.
        internal sealed class CreateContext
        {
            internal bool asset;
            internal SceneData scene;
            internal readonly List<GameObject> created = new List<GameObject>();
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Stack<CreateContext> contexts = new Stack<CreateContext>();
        private static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> magic = new Dictionary<(Type, string), MethodInfo>();

        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene;
        internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static bool EndOfFramePassed = true;

        internal static IEnumerable<GameObject> LiveObjects
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && !go.deferred) yield return go;
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform_.parent_ == null) DestroyNow(go);
            objects.Clear();
            contexts.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            Physics2D.Reset();
            loadedScenes.Clear();
            activeScene = null;
            EndOfFramePassed = true;
        }

        // ---- creation ----

        internal static void RegisterGameObject(GameObject go)
        {
            CreateContext ctx = contexts.Count > 0 ? contexts.Peek() : null;
            if (ctx != null && ctx.asset)
            {
                go.isAsset = true;
                return;
            }
            go.sceneRef = ctx?.scene ?? activeScene;
            if (ctx != null)
            {
                go.deferred = true;
                ctx.created.Add(go);
            }
            objects.Add(go);
        }

        internal static CreateContext BeginCreate(bool asset, SceneData scene)
        {
            var ctx = new CreateContext { asset = asset, scene = scene };
            contexts.Push(ctx);
            return ctx;
        }

        // Ends a context; its objects get their Awake/OnEnable, in creation order, when no outer context holds them.
        internal static void EndCreate(CreateContext ctx)
        {
            contexts.Pop();
            if (ctx.asset) return;
            if (contexts.Count > 0 && !contexts.Peek().asset)
            {
                contexts.Peek().created.AddRange(ctx.created);
                return;
            }
            foreach (GameObject go in ctx.created) go.deferred = false;
            foreach (GameObject go in ctx.created) UpdateActivation(go);
        }

        internal static bool CurrentContextIsAsset => contexts.Count > 0 && contexts.Peek().asset;
        internal static SceneData CurrentContextScene => contexts.Count > 0 ? contexts.Peek().scene : null;

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject_;
            if (go.activeProcessed && !go.deferred && !go.isAsset) ActivateComponent(c);
        }

        // ---- activation ----

        internal static void RefreshTree(GameObject go)
        {
            UpdateActivation(go);
            foreach (Transform child in go.transform_.children.ToArray())
                RefreshTree(child.gameObject_);
        }

        internal static void UpdateActivation(GameObject go)
        {
            if (go.destroyed || go.isAsset || go.deferred) return;
            bool now = go.activeInHierarchy;
            if (now == go.activeProcessed) return;
            go.activeProcessed = now;
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeProcessed != now) break; // a callback changed it again
                if (c.destroyed) continue;
                if (now) ActivateComponent(c);
                else DeactivateComponent(c);
            }
        }

        private static void ActivateComponent(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b.destroyed || !b.gameObject_.activeProcessed) return;
            if (b.enabled_ && !b.enableCalled) Enable(b);
        }

        private static void Enable(Behaviour b)
        {
            b.enableCalled = true;
            if (!(b is MonoBehaviour mb)) return;
            Call(mb, "OnEnable");
            if (!mb.started && !mb.startPending && b.enableCalled)
            {
                mb.startPending = true;
                pendingStarts.Add(mb);
            }
        }

        private static void DeactivateComponent(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (b.enableCalled)
            {
                b.enableCalled = false;
                if (b is MonoBehaviour) Call(b, "OnDisable");
            }
            if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.gameObject_;
            if (go == null || b.destroyed || !go.activeProcessed || go.deferred || go.isAsset) return;
            if (b.enabled_ && !b.enableCalled)
            {
                if (!b.awoken) ActivateComponent(b);
                else Enable(b);
            }
            else if (!b.enabled_ && b.enableCalled)
            {
                b.enableCalled = false;
                if (b is MonoBehaviour) Call(b, "OnDisable");
            }
        }

        internal static void ParentChanged(Transform t)
        {
            if (t.gameObject_.isAsset || t.gameObject_.deferred) return;
            SendToTree(t, "OnTransformParentChanged");
            RefreshTree(t.gameObject_);
        }

        private static void SendToTree(Transform t, string method)
        {
            foreach (Component c in t.gameObject_.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, method);
            foreach (Transform child in t.children.ToArray()) SendToTree(child, method);
        }

        internal static void DontDestroyOnLoad(GameObject go)
        {
            // A child object's whole root tree is moved here, unlike Unity, which only warns and
            // keeps DontDestroyOnLoad to root objects.
            go.transform_.root.gameObject_.sceneRef = dontDestroyScene;
        }

        // ---- magic methods ----

        // The most-derived declaration of a magic method (any visibility), below MonoBehaviour.
        private static MethodInfo FindMagic(Type type, string name, Type[] args)
        {
            if (magic.TryGetValue((type, name), out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, flags, null, args, null);
                if (m != null) break;
            }
            magic[(type, name)] = m;
            return m;
        }

        // Calls a magic method without arguments, or with one of argType; exceptions are logged, as Unity does.
        internal static object Call(Behaviour b, string name, Type argType = null, object arg = null)
        {
            MethodInfo m = FindMagic(b.GetType(), name, argType == null ? Type.EmptyTypes : new[] { argType });
            if (m == null) return null;
            try
            {
                return m.Invoke(b, argType == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Broadcast(string name, Type argType, object arg)
        {
            foreach (GameObject go in LiveObjects)
            {
                if (!go.activeProcessed) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, name, argType, arg);
            }
        }

        // ---- the frame ----

        internal static void Step()
        {
            // No LateUpdate or FixedUpdate message is ever sent in this frame, unlike Unity, whose
            // player loop calls both.
            Time.frameCount++;
            Input.BeginFrame();
            EndOfFramePassed = false;

            MonoBehaviour[] starts = pendingStarts.ToArray();
            pendingStarts.Clear();
            foreach (MonoBehaviour mb in starts)
            {
                mb.startPending = false;
                if (mb.started || !mb.isActiveAndEnabled || mb.destroyPending || mb.gameObject_.destroyPending) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }

            foreach (GameObject go in LiveObjects)
            {
                if (!go.activeProcessed || go.destroyPending) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && !mb.destroyPending && mb.isActiveAndEnabled) Call(mb, "Update");
            }

            Coroutines.RunFrame();

            foreach (GameObject go in LiveObjects)
            {
                if (!go.activeProcessed) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Animator a && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            }

            // Physics is stepped once per frame, after Update, coroutines and animation, unlike
            // Unity, which steps physics in its fixed-update loop ahead of Update.
            Physics2D.Simulate();

            EndOfFramePassed = true;
            Coroutines.RunEndOfFrame();

            RunDestroys();
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            obj.destroyPending = true;
            pendingDestroys.Add(obj);
        }

        // Those destroyed by OnDestroy go too.
        private static void RunDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] due = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object obj in due) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Collect(go.transform_, tree);
                    foreach (GameObject g in tree)
                        if (g.activeProcessed)
                        {
                            g.activeProcessed = false;
                            foreach (Component c in g.components.ToArray()) DeactivateComponent(c);
                        }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                    go.transform_.parent_?.children.Remove(go.transform_);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components) c.destroyed = true;
                        g.destroyed = true;
                        objects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp.gameObject_ != null && comp.gameObject_.activeProcessed) DeactivateComponent(comp);
                    if (comp is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                    comp.destroyed = true;
                    comp.gameObject_?.components.Remove(comp);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject_);
            foreach (Transform c in t.children) Collect(c, list);
        }

        // ---- scenes ----

        internal static SceneData LoadScene(string name, Action build)
        {
            var scene = new SceneData(name);
            loadedScenes.Add(scene);
            if (activeScene == null) activeScene = scene;
            Time.levelLoadFrame = Time.frameCount;
            CreateContext ctx = BeginCreate(false, scene);
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndCreate(ctx);
            }
            return scene;
        }

        internal static void UnloadScene(SceneData scene)
        {
            // The only loaded scene is unloaded too, leaving no active scene, unlike Unity, which
            // refuses to unload the last loaded scene.
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform_.parent_ == null && go.sceneRef == scene) DestroyNow(go);
            loadedScenes.Remove(scene);
            if (activeScene == scene) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : null;
        }
    }
}
