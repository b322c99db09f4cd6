// Stand-in for the Unity engine (UnityEngine): the object, component and transform tree that the
// scripts run on. Nothing is drawn; the Player class runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int lastId;
        readonly int id = System.Threading.Interlocked.Increment(ref lastId);
        internal bool destroyed;

        string nameField = "";
        public virtual string name { get { return nameField; } set { nameField = value; } }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null || obj.destroyed) return;
            if (t > 0f) Player.Schedule(t, () => DestroyImmediate(obj));
            else Player.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj is null || obj.destroyed) return;
            // Passing a Transform destroys its whole GameObject tree here; Unity will not destroy
            // a Transform component and logs an error instead.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform tr) tr.gameObject.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child marks its root as kept here; Unity applies DontDestroyOnLoad only to a root
            // GameObject or a component on one.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        /// <summary>
        /// worldPositionStays is ignored, so the copy always keeps its local position under parent;
        /// in Unity, true gives the copy the original's world position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static Object Instantiate(Object original) { return Instantiate(original, null); }

        /// <summary>Copies a GameObject tree (components shallow-copied with their own lists, references inside the tree remapped).</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.Clone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = srcGo.CloneTree(map);
            clone.name = srcGo.name + "(Clone)";
            // Components were copied with MemberwiseClone, so every field carries over,
            // unserialized private ones included, and of the other reference fields only List<T>
            // ones get a new list (same elements); Unity copies only serialized fields and gives
            // arrays and nested serialized objects their own copies.
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out var m))
                            f.SetValue(c, m);
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) != null)
                            f.SetValue(c, Activator.CreateInstance(f.FieldType, f.GetValue(c)));
            clone.transform.SetParent(parent, false);
            clone.Activate(false, clone.activeSelf);
            return original is Component oc ? map[oc] : clone;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }


    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity a new GameObject has a plain
            // Transform, and a RectTransform only where one is added, as on UI objects.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            Player.objects.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Every object reports the active scene here, including one kept with DontDestroyOnLoad;
        /// Unity moves such an object into a separate DontDestroyOnLoad scene.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            Activate(wasActive, activeInHierarchy);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the tree when its active state in the hierarchy changed.</summary>
        internal void Activate(bool was, bool now)
        {
            if (was == now) return;
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (now) b.Wake();
                    else b.Sleep();
                }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Activate(was, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            c.name = name;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(ch => ch.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in GetComponents<MonoBehaviour>()) Player.Send(b, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Player.objects.ToArray())
                if (g.activeInHierarchy && g.transform.parent == null)
                {
                    if (g.name == name) return g;
                    var t = g.transform.Find(name);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return Player.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) { return Player.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }

        internal void RemoveComponent(Component c)
        {
            Teardown(c, true);
            components.Remove(c);
        }

        /// <summary>Disables the component (when asked), sends OnDestroy if it woke, and marks it destroyed.</summary>
        static void Teardown(Component c, bool sleep)
        {
            if (sleep && c is Behaviour b) b.Sleep();
            if (c is MonoBehaviour mb && mb.awoken) Player.Send(mb, "OnDestroy");
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            bool wasActive = activeInHierarchy;
            foreach (var c in components.ToArray()) Teardown(c, wasActive);
            transform.SetParent(null);
            destroyed = true;
            Player.objects.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active, tag = tag, layer = layer };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            foreach (var c in components)
                if (!(c is Transform))
                {
                    var cc = (Component)c.Clone();
                    cc.Attach(copy);
                    if (cc is Behaviour b) b.ResetLife();
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            foreach (var child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public partial class Component : Object
    {
        GameObject go;
        internal void Attach(GameObject g) { go = g; }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public partial class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken, onEnabled, started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) { onEnabled = true; Message("OnEnable"); }
                else Sleep();
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObject != null && gameObject.activeInHierarchy; } }

        internal virtual void Message(string name) { }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Message("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledField && !onEnabled)
            {
                onEnabled = true;
                Message("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!onEnabled) return;
            onEnabled = false;
            Message("OnDisable");
            if (this is MonoBehaviour mb && !gameObject.activeInHierarchy) mb.StopAllCoroutines();
        }

        internal void ResetLife() { awoken = onEnabled = started = false; }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal override void Message(string name) { Player.Send(this, name); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Player.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { Player.StopCoroutines(c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Player.StopCoroutines(c => c.owner == this && c.Runs(routine)); }
        public void StopCoroutine(string methodName) { Player.StopCoroutines(c => c.owner == this && c.method == methodName); }
        public void StopAllCoroutines() { Player.StopCoroutines(c => c.owner == this); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }

        public static void print(object message) { Debug.Log(message); }
    }

    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parentField == p) return;
            bool was = gameObject != null && gameObject.activeInHierarchy;
            var world = position;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            // Only the world position is kept; the local rotation and scale stay as they were, so
            // world rotation and scale change under a rotated or scaled parent, while Unity keeps
            // all three.
            if (worldPositionStays) position = world;
            if (gameObject != null && !gameObject.destroyed) gameObject.Activate(was, gameObject.activeInHierarchy);
        }

        public Transform GetChild(int index) { return children[index]; }
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name, or by a path of names separated by '/', inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }

    public partial class RectTransform : Transform
    {
        /// <summary>
        /// Anchors and the parent's rect play no part: this is the local x and y; in Unity it is
        /// measured from the anchor reference point, and matches the local position only when that
        /// point is at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Size comes from sizeDelta alone; in Unity stretched anchors add the anchor span times
        /// the parent's size, so anchors 0 to 1 under a 400-wide parent with sizeDelta 0 give width
        /// 400 there and 0 here.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}
