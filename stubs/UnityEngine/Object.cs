// Stand-in for the Unity engine (not Unity): objects, components, transforms and script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        // A destroyed object compares equal to null, as in the engine.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual Object Copy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            // A Component original has only that component copied, and the copy still points at
            // the original's object. Unity would clone the whole object and return the matching
            // component on the clone.
            if (go == null) return original.Copy();
            return Instantiate(go, go.transform.position, go.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The cast throws InvalidCastException for a Component original. Unity accepts one and
            // clones the object that holds it.
            GameObject copy = ((GameObject)original).CloneTree(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Activate(true);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) { EngineHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keepOnLoad = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Enabling wakes the components of every object that is now active; disabling stops their coroutines.
        internal void Activate(bool value)
        {
            foreach (GameObject g in Tree().ToArray())
            {
                // Deactivating calls no OnDisable here; it only drops the coroutines of each
                // object in the tree. Unity also calls OnDisable on the scripts.
                if (!value) EngineHost.routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g));
                else if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) c.Enable();
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Enable();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>() { return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray(); }

        /// <summary>
        /// A tag that no active object carries gives null here, even one that was never defined.
        /// Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        public void SendMessage(string methodName, object value = null)
        {
            // If no script has the method, nothing happens here. Unity's default SendMessage logs
            // an error when no receiver exists.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
        }

        internal GameObject CloneTree(Transform parent)
        {
            // The copy keeps the original's name. Unity appends "(Clone)" to the root of an
            // instantiated object.
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                // Copy is a member-wise clone, so any field that points into the original tree
                // still points at the original. This covers a child, another component or the
                // renderer's material. Unity redirects such references to their copies.
                Component cc = (Component)c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform);
            return copy;
        }

        internal override void DestroyNow()
        {
            foreach (GameObject g in Tree().ToArray())
            {
                foreach (Component c in g.components.ToArray()) c.DestroyNow();
                g.destroyed = true;
                EngineHost.objects.Remove(g);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        // Called when the component's object becomes active.
        internal virtual void Enable() { }

        internal override void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this here calls neither OnEnable nor OnDisable, which Unity would do.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        Quaternion local = Quaternion.identity;
        public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }

        // Children keep their world pose when their parent changes, and follow it after.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? local : parent.rotation * local; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Finds a message by name on the script's own type or its bases, private ones too.
        internal object Call(string methodName, object value = null)
        {
            string key = GetType().FullName + "." + methodName;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == methodName);
                methods[key] = m;
            }
            if (m == null) return null;
            return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
        }

        internal override void Enable()
        {
            if (!awake) { awake = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        internal override Object Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = copy.started = false;
            return copy;
        }

        internal override void DestroyNow()
        {
            if (awake) Call("OnDestroy");
            EngineHost.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
            base.DestroyNow();
        }

        // Runs on scaled time, even while the object is inactive; a 0 s delay runs on the next frame.
        public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, due = Time.time + time, frame = EngineHost.frame }); }

        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this)); }

        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return Begin((IEnumerator)Call(methodName), methodName); }

        public void StopCoroutine(string methodName) { EngineHost.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && r.name == methodName); }

        Coroutine Begin(IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine, name = name };
            EngineHost.routines.Add(c);
            c.Resume();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int frame;
        internal float until;

        // Runs to the next yield: null waits a frame, WaitForSeconds waits on scaled time.
        internal void Resume()
        {
            if (!routine.MoveNext()) { EngineHost.routines.Remove(this); return; }
            frame = EngineHost.frame;
            // Any other yielded value, including a Coroutine, waits one frame only. In Unity, a
            // yielded Coroutine waits until it finishes.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            until = wait == null ? Time.time : Time.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
