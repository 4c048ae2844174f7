// The engine's stand-in: the scene, the lifecycle messages and the frame loop, as the engine calls
// them. PlayFrame and ClearScene are the only calls beyond the engine's API: the host's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Plays one frame: Start, Update, the physics messages, then pending destroys.</summary>
        public static void PlayFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Component> toStart;
            while ((toStart = components.Where(c => c.running && !c.started).ToList()).Count > 0)
                foreach (var c in toStart)
                    if (c.running && !c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
            foreach (var c in components.ToList())
                if (c.running && c.started)
                    Send(c, "Update");
            // This stub runs the physics messages after Update and never sends FixedUpdate,
            // LateUpdate or the Stay messages, whereas Unity steps physics before Update and sends
            // all of these.
            StepPhysics();
            while (pendingDestroy.Count > 0)
            {
                var go = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(go);
            }
        }

        /// <summary>Drops every object at once, kept ones too, with no messages, and resets time.</summary>
        public static void ClearScene()
        {
            foreach (var c in components)
                c.destroyed = true;
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            Time.time = Time.deltaTime = 0;
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = c.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, flags);
                messages[key] = method;
            }
            // An exception thrown by a message leaves PlayFrame here, unlike Unity, which logs it
            // and carries on with the other scripts.
            if (method != null)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>Tells the object's components, and its children's, that it became active or inactive.</summary>
        internal static void Sync(GameObject go)
        {
            var now = go.activeInHierarchy;
            if (now != go.live)
            {
                go.live = now;
                foreach (var c in go.components.ToList())
                {
                    if (go.live != now)
                        return; // a message switched it again, and that call told the rest
                    if (now)
                        Enable(c);
                    else
                        Disable(c);
                }
            }
            foreach (Transform child in go.transform)
                Sync(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c.gameObject.live && !c.running && !c.destroyed)
            {
                c.running = true;
                Send(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (c.running)
            {
                c.running = false;
                Send(c, "OnDisable");
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            go.destroyed = true;
            Sync(go);
            Forget(go);
            go.transform.Attach(null);
        }

        static void Forget(GameObject go)
        {
            foreach (Transform child in go.transform)
                Forget(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                components.Remove(c);
            }
            objects.Remove(go);
        }

        /// <summary>
        /// A copy of the object with its children, built inactive: each component a new instance of
        /// its class whose public fields are copied from the original's.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name, false) { layer = original.layer };
            var from = original.transform;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var n = copy.AddComponent(c.GetType());
                // Only public fields are copied here, arrays shallowly, and references into the
                // original stay pointing at it; Unity also copies private SerializeField fields
                // and points internal references at the copy.
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = f.GetValue(c);
                    f.SetValue(n, value is Array array ? array.Clone() : value);
                }
            }
            foreach (Transform child in from)
            {
                var childCopy = Copy(child.gameObject);
                childCopy.transform.Attach(copy.transform);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        /// <summary>
        /// Each pair of colliders on active objects whose boxes overlap: the first frame of the
        /// overlap sends Enter, the frame after it ends sends Exit to whichever is still active.
        /// </summary>
        static void StepPhysics()
        {
            var live = components.OfType<Collider>().Where(c => c.gameObject.live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < live.Count; i++)
                for (var j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                        now.Add((live[i], live[j]));
            var before = touching;
            touching = now;
            foreach (var pair in before.Where(p => !now.Contains(p)).ToList())
                Contact(pair, "Exit");
            foreach (var pair in now.Where(p => !before.Contains(p)).ToList())
                Contact(pair, "Enter");
        }

        static void Contact((Collider a, Collider b) pair, string phase)
        {
            var trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a, pair.b, trigger, phase);
            Tell(pair.b, pair.a, trigger, phase);
        }

        static void Tell(Collider to, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? other : new Collision { gameObject = other.gameObject };
            // Only running components hear contact messages here, unlike Unity, which sends
            // trigger and collision messages to disabled scripts too.
            foreach (var c in to.gameObject.components.ToList())
                if (c.running)
                    Send(c, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }
}
