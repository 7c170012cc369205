// Stand-in for Unity's object model and player loop (UnityEngine): objects, game objects,
// components, behaviours with coroutines, transforms, and the Engine that the host drives one
// frame at a time. Only the members the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Through Equals a destroyed object does not equal null, only through ==; in Unity, Equals
        /// also counts a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Destroys at the end of this frame, or once t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        /// <summary>Copies a game object with its components and children, and wakes its behaviours.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public void SetActive(bool value)
        {
            // Only Awake is raised when an object is switched on; no OnEnable or OnDisable is ever
            // sent, unlike Unity.
            active = value;
            if (value) Engine.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                T rect = new T();
                ((Transform)(Component)rect).TakeOver(transform);
                components[0] = rect;
                transform = (Transform)(Component)rect;
                return rect;
            }
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.AddBehaviour(mb);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        /// <summary>Looks at this object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            // The object's own component is returned even when the object itself is inactive;
            // Unity's GetComponentInChildren skips components on inactive objects, this one
            // included.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Calls the named method, private ones too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                // A method that no behaviour has is skipped silently here, while Unity's
                // SendMessage logs an error by default when nothing receives the message.
                if (m != null) Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            // Any tag, defined or not, gives an empty array when no active object carries it;
            // Unity throws for a tag that is not defined in its tag list.
            foreach (GameObject go in Engine.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldedFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Only the world position is kept when the parent changes; Unity also keeps the
                // world rotation and scale.
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>World position: the parent's position plus the local offset.</summary>
        public Vector3 position
        {
            // The parent's rotation and scale play no part here, so under a scaled or rotated
            // parent the world position differs from what Unity gives.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Both world rotation properties just return the local angles and ignore any parent's
        /// rotation, unlike Unity.
        /// </summary>
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string childName)
        {
            // Only direct children are matched, by exact name; Unity's Transform.Find also takes a
            // slash-separated path down through grandchildren.
            foreach (Transform child in children) if (child.gameObject.name == childName) return child;
            return null;
        }

        internal void TakeOver(Transform old)
        {
            gameObject = old.gameObject;
            localPosition = old.localPosition;
            localScale = old.localScale;
            localEulerAngles = old.localEulerAngles;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            foreach (Transform child in old.children) { children.Add(child); child.parentTransform = this; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is always centred on the transform and built from sizeDelta alone; Unity's rect
        /// also depends on the pivot and anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    /// <summary>
    /// The player loop, run by the host: one Frame call is one frame. It wakes and starts
    /// behaviours, runs Update, coroutines and tweens, destroys what was destroyed, delivers
    /// queued messages and contacts, and loads scenes.
    /// </summary>
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static List<(string target, string method, object arg)> messages = new List<(string, string, object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool buildingScene;

        /// <summary>Where the stand-ins print what happens: logs, sounds, device and Android calls.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Exceptions thrown by the game's code, logged and survived as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>While set, new game objects are prefabs and assets: outside the scene, never woken.</summary>
        public static bool BuildingAssets;

        public static void Print(string line) => Output.WriteLine(line);

        /// <summary>Drops the whole scene, all coroutines, tweens, messages and errors.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); messages.Clear();
            Errors.Clear();
            pendingScene = null;
            DG.Tweening.DOTween.Clear();
            Time.time = 0; Time.deltaTime = 0;
            Input.Clear();
        }

        internal static void Register(GameObject go)
        {
            go.isAsset = BuildingAssets;
            if (!go.isAsset) objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
        }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            if (mb.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (!buildingScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Invoke(mb, "Awake");
        }

        internal static void WakeTree(GameObject go)
        {
            if (buildingScene || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        /// <summary>Builds a scene: objects made between BeginScene and EndScene wake together at the end.</summary>
        public static void BeginScene() { buildingScene = true; }

        public static void EndScene()
        {
            buildingScene = false;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear();
            DG.Tweening.DOTween.Clear();
            Print("[scene] load " + name);
            BeginScene();
            SceneManagement.SceneManager.Build(name);
            EndScene();
        }

        /// <summary>Queues a message for the named object, delivered at the start of the next frame.</summary>
        public static void SendNextFrame(string target, string method, object arg = null) => messages.Add((target, method, arg));

        /// <summary>Plays one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            if (pendingScene != null) LoadPendingScene();
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;

            var now = messages.ToArray();
            messages.Clear();
            foreach (var m in now)
            {
                Print($"[message] {m.target}.{m.method}({m.arg})");
                GameObject.Find(m.target)?.SendMessage(m.method, m.arg);
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && !mb.started) { mb.started = true; Invoke(mb, "Start"); }
            // Neither FixedUpdate nor LateUpdate is ever called in this frame loop, unlike Unity.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && mb.started) Invoke(mb, "Update");

            RunCoroutines(false);
            DG.Tweening.DOTween.Step(dt);
            DestroyDue();
            RunCoroutines(true);
            DestroyDue();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
            if (pendingScene != null) LoadPendingScene();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Runs(mb)) Invoke(mb, "OnApplicationPause", paused);
        }

        /// <summary>A physics trigger contact between two objects, delivered to the receiver's behaviours.</summary>
        public static void Trigger(GameObject receiver, GameObject other)
        {
            Collider2D col = other.GetComponent<Collider2D>() ?? other.AddComponent<Collider2D>();
            foreach (Component c in receiver.components.ToArray())
                if (c is MonoBehaviour mb && Runs(mb)) Invoke(mb, "OnTriggerEnter2D", col);
        }

        /// <summary>A physics collision, touching at the other object's position.</summary>
        public static void Collide(GameObject receiver, GameObject other)
        {
            var collision = new Collision2D(other, new[] { new ContactPoint2D(other.transform.position) });
            foreach (Component c in receiver.components.ToArray())
                if (c is MonoBehaviour mb && Runs(mb)) Invoke(mb, "OnCollisionEnter2D", collision);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[(type, name)] = found;
        }

        static void Invoke(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Print("[error] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner && ReferenceEquals(c.routine, routine)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Fail(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            c.waitingOn = c.routine.Current;
            c.yieldedFrame = Time.frameCount;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                object w = c.waitingOn;
                bool ready = endOfFrame
                    ? w is WaitForEndOfFrame && c.yieldedFrame <= Time.frameCount
                    : w is WaitForSeconds ? Time.time >= c.resumeAt - 1e-5f
                    : w is Coroutine inner ? inner.done
                    : !(w is WaitForEndOfFrame) && c.yieldedFrame < Time.frameCount;
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            toDestroy.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            foreach (var d in toDestroy.ToArray())
            {
                if (d.at > Time.time + 1e-5f) continue;
                toDestroy.Remove(d);
                // OnDestroy is never sent to the behaviours of a destroyed object or to a
                // destroyed component, unlike Unity.
                if (d.obj is GameObject go) DestroyTree(go);
                else if (d.obj is Component c) c.destroyed = true;
                else d.obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.transform.parentTransform?.children.Remove(go.transform);
        }

        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            GameObject clone = CloneTree(source, null, source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            WakeTree(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, string name)
        {
            bool assets = BuildingAssets;
            BuildingAssets = false;
            var go = new GameObject(name) { tag = source.tag };
            BuildingAssets = assets;
            go.active = source.activeSelf;
            Transform t = source.transform is RectTransform r ? go.AddComponent<RectTransform>() : go.transform;
            if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            t.localScale = source.transform.localScale;
            t.localEulerAngles = source.transform.localEulerAngles;
            t.localPosition = source.transform.localPosition;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Components are copied member by member, so a field that points at an object
                // inside the prefab still points at the prefab's object in the clone; Unity's
                // Instantiate redirects such references to the clone's own objects.
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; behaviours.Add(mb); }
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, child.gameObject.name);
            return go;
        }
    }
}
