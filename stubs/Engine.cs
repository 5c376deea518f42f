// Stand-in for the Unity engine: its objects, messages and frame loop, as far as the game's scripts use
// them. Engine is the stand-in's own: a host runs its frames in the Unity player's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            var copy = Engine.Clone(original, null);
            copy.name += "(Clone)";
            if (copy.activeInHierarchy) Engine.Activated(copy);
            return copy;
        }

        // The object goes at the end of the frame.
        public static void Destroy(GameObject obj) => Engine._destroyed.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine._objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        internal bool _active = true, _gone;
        internal readonly List<Component> _components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // The Transform is kept out of _components, so GetComponent<Transform>() gives null
            // here, while Unity returns the transform.
            transform = new Transform { _go = this };
            Engine._objects.Add(this);
        }

        public bool activeInHierarchy => _active && !_gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            if (was && !activeInHierarchy) Engine._routines.RemoveAll(r => !r._owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component._go = this;
            _components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        // The object itself first, then its active children, depth first.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform._children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        /// <summary>
        /// Only an exact name matches; Unity's Find also takes a path such as parent/child.
        /// </summary>
        public static GameObject Find(string name) => Engine._objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null) =>
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        /// <summary>
        /// The message reaches an inactive object too, while Unity sends none to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.Send(this, methodName, value, options == SendMessageOptions.RequireReceiver);
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken, _started;
        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public void SendMessage(string methodName, object value = null) => _go.SendMessage(methodName, value);
        /// <summary>
        /// A shallow copy: fields that point at the original or its children still point there in
        /// the clone, while Unity's Instantiate points them at the clone's own objects.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
        // Called each time its object becomes active.
        internal virtual void Enabled() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to its first yield at once, then on in the frames.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { _owner = this, _body = routine });
    }

    public class Transform : Component
    {
        Vector3 _position;
        Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        /// <summary>
        /// Only position passes to children here, while Unity also turns and scales a child with
        /// its parent.
        /// </summary>
        public Vector3 eulerAngles { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // World position; the children move with it.
        public Vector3 position
        {
            get => _position;
            set
            {
                var delta = value - _position;
                _position = value;
                foreach (var child in _children) child.position += delta;
            }
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
            }
        }

        // Yaw about y, then pitch about x, as Unity's Euler angles turn the z axis.
        public Vector3 forward
        {
            get
            {
                float pitch = eulerAngles.x * MathF.PI / 180, yaw = eulerAngles.y * MathF.PI / 180;
                return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
            }
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI,
                MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }
    }

    public static class Engine
    {
        internal class Routine { internal MonoBehaviour _owner; internal IEnumerator _body; internal float _until; }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> _destroyed = new HashSet<GameObject>();
        internal static readonly List<Routine> _routines = new List<Routine>();
        static HashSet<(GameObject, GameObject)> _contacts = new HashSet<(GameObject, GameObject)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string _nextLevel;

        // Two colliders closer than this touch.
        const float ContactDistance = 0.5f;
        // The scene builder of each level, as the host registers them.
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        public static string Level;
        public static bool Quit;
        public static int Frames;

        // The host releases a key: GetKeyUp sees it in the next frame.
        public static void KeyUp(KeyCode key) => Input._up.Add(key);

        // One frame of Time.deltaTime; true when it ended by building a level.
        public static bool Frame()
        {
            var scripts = _objects.SelectMany(o => o._components).ToList();
            foreach (var s in scripts)
                if (!s._started && Alive(s)) { s._started = true; Call(s, "Start"); }
            foreach (var s in scripts) if (Alive(s)) Call(s, "FixedUpdate");
            Physics();
            foreach (var s in scripts) if (Alive(s)) Call(s, "Update");
            Input._up.Clear();
            foreach (var r in _routines.Where(r => r._until <= Time.time + 0.0001f).ToList())
                if (_routines.Contains(r)) Resume(r);
            Frames++;

            foreach (var o in _destroyed) Remove(o);
            _destroyed.Clear();
            if (_nextLevel == null) return false;
            foreach (var o in _objects.ToList()) Remove(o);
            _contacts.Clear();
            Level = _nextLevel;
            _nextLevel = null;
            if (Levels.TryGetValue(Level, out var build)) build();
            return true;
        }

        static bool Alive(Component c) => (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy;

        static void Remove(GameObject o)
        {
            o._gone = true;
            o.transform.parent = null;
            _objects.Remove(o);
            _routines.RemoveAll(r => r._owner.gameObject == o);
            foreach (var child in o.transform._children.ToList()) Remove(child.gameObject);
        }

        // Each pair of colliders that comes into contact hears OnCollisionEnter once.
        static void Physics()
        {
            var bodies = _objects.Where(o => o.activeInHierarchy && o.GetComponent<BoxCollider>() is { enabled: true }).ToList();
            var touching = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    GameObject a = bodies[i], b = bodies[j];
                    if ((a.transform.position - b.transform.position).magnitude >= ContactDistance) continue;
                    touching.Add((a, b));
                    if (_contacts.Contains((a, b))) continue;
                    Send(a, "OnCollisionEnter", new Collision { gameObject = b }, false);
                    Send(b, "OnCollisionEnter", new Collision { gameObject = a }, false);
                }
            _contacts = touching;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, _active = original._active };
            copy.transform.position = original.transform.position;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            foreach (var component in original._components)
            {
                var c = component.Copy();
                c._go = copy;
                c._awoken = c._started = false;
                copy._components.Add(c);
            }
            foreach (var child in original.transform._children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static void Activated(GameObject go)
        {
            foreach (var c in go._components.ToList()) Wake(c);
            foreach (var child in go.transform._children.ToList())
                if (child.gameObject._active) Activated(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c._awoken) { c._awoken = true; Call(c, "Awake"); }
            c.Enabled();
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!_methods.TryGetValue((type, name), out var m))
                _methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        static void Call(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            if (m != null) Invoke(m, c, null);
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        static object Invoke(MethodInfo m, Component c, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        // Each script of the object with that method hears it; a coroutine is started on its script.
        internal static void Send(GameObject go, string name, object value, bool require)
        {
            bool heard = false;
            foreach (var c in go._components.ToList())
            {
                var m = Method(c.GetType(), name);
                if (m == null) continue;
                heard = true;
                var result = Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine && c is MonoBehaviour script) script.StartCoroutine(routine);
            }
            if (!heard && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Resume(Routine r)
        {
            _routines.Remove(r);
            if (!r._body.MoveNext()) return;
            // A yielded IEnumerator only waits a frame here, while Unity runs it as a nested
            // coroutine.
            r._until = Time.time + ((r._body.Current as WaitForSeconds)?._seconds ?? 0);
            _routines.Add(r);
        }
    }
}
