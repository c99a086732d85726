// Stand-in for the Unity engine (UnityEngine): EngineHost, the host-facing frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part: the scene's objects, the script lifecycle in Unity's order, and Destroy
    /// at frame end.
    /// </summary>
    public static class EngineHost
    {
        // The float 0.02, as frames add it: a double 0.02 would drift from them and skip a step.
        const double FixedStep = 0.02f;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static double scaledTime;
        static double fixedTime;

        /// <summary>Frames run so far.</summary>
        public static int frameCount;

        /// <summary>
        /// Runs one frame of 0.02 s unscaled (or seconds, as on a slower device): the fixed steps
        /// that fit in the scaled time (Start if due, FixedUpdate, physics), then Start if due,
        /// Update, LateUpdate, then deferred Destroys.
        /// </summary>
        public static void Frame(float seconds = (float)FixedStep)
        {
            frameCount++;
            Input.NextFrame();
            float delta = seconds * Time.timeScale;
            Time.unscaledDeltaTime = seconds;
            scaledTime += delta;

            while (fixedTime + FixedStep <= scaledTime + 1e-7)
            {
                fixedTime += FixedStep;
                Time.time = (float)fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                Tick("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }

            Time.time = (float)scaledTime;
            Time.deltaTime = delta;
            RunStarts();
            Tick("Update");
            Tick("LateUpdate");

            Object[] destroys = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object obj in destroys)
                DestroyNow(obj);
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.live && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        Messages.Send(mb, "Start", null);
                    }
                }
            }
        }

        /// <summary>Calls the message on every live, started script; ones added meanwhile wait.</summary>
        static void Tick(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed)
                    Messages.Send(mb, message, null);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            else if (c is Rigidbody rb)
                Physics.bodies.Add(rb);
            else if (c is Collider col)
                Physics.colliders.Add(col);
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Remove(mb);
            else if (c is Rigidbody rb)
                Physics.bodies.Remove(rb);
            else if (c is Collider col)
                Physics.colliders.Remove(col);
            c.destroyed = true;
        }

        /// <summary>
        /// Brings a script in line with its object: Awake the first time the object is active in the
        /// hierarchy, then OnEnable or OnDisable as it becomes live or stops being live.
        /// </summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed)
                return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
                if (mb.destroyed)
                    return;
            }
            bool shouldLive = mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (shouldLive && !mb.live)
            {
                mb.live = true;
                if (!mb.started)
                    pendingStarts.Add(mb);
                Messages.Send(mb, "OnEnable", null);
            }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Messages.Send(mb, "OnDisable", null);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                    Refresh(mb);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Exists(o => ReferenceEquals(o, obj)))
                pendingDestroys.Add(obj);
        }

        /// <summary>Destroys at once: OnDisable for live scripts, then the object is gone (== null).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.live)
                        {
                            mb.live = false;
                            Messages.Send(mb, "OnDisable", null);
                        }
                Transform parent = go.transform.parentTransform;
                if ((object)parent != null)
                    parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                        Unregister(c);
                    gameObjects.Remove(g);
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.live)
                {
                    mb.live = false;
                    Messages.Send(mb, "OnDisable", null);
                }
                component.gameObject.components.Remove(component);
                Unregister(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, into);
        }
    }
}
