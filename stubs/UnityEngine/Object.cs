// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game's scripts call, behaving as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool _Destroyed;
        private string _Name;

        public virtual string name { get { return _Name; } set { _Name = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._Destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only GameObjects are queued here, so passing a component does nothing, unlike Unity,
        /// which removes that component from its GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null) Host.PendingDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of the object's hierarchy as kept, unlike Unity, which keeps only
            // root objects and warns when given a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.KeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A component passed as original fails the cast to GameObject here, unlike Unity, which
        /// clones the component's whole GameObject and returns the matching component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = ((GameObject)(Object)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; fields pointing inside it point at the copies, then the copies wake.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            if (copy.activeSelf) copy.Wake();
            return (T)(Object)copy;
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.ActiveSelf = source.activeSelf;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.Components)
            {
                if (component is Transform) continue;
                Component added = copy.AddComponentQuietly(component.GetType());
                Behaviour behaviour = added as Behaviour;
                if (behaviour != null) behaviour.EnabledField = ((Behaviour)component).EnabledField;
                map[component] = added;
            }
            foreach (Transform child in source.transform.Children.ToArray()) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies every instance field, including private and non-serialized ones, and leaves lists
        /// and other reference values shared with the source. Unity copies only serialized fields
        /// and gives the clone its own serialized arrays and lists.
        /// </summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    Object reference = value as Object;
                    Object mapped;
                    if (reference != null && map.TryGetValue(reference, out mapped)) value = mapped;
                    field.SetValue(target, value);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool KeepOnLoad;
        private readonly Transform _Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            _Transform = new Transform();
            _Transform.Attach(this);
            Components.Add(_Transform);
            Host.Objects.Add(this);
        }

        public Transform transform { get { return _Transform; } }
        public bool activeSelf { get { return ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return ActiveSelf && !_Destroyed && (_Transform.parent == null || _Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            ActiveSelf = value;
            if (!wasActive && activeInHierarchy) Wake();
            else if (wasActive && !activeInHierarchy) Sleep();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in _Transform.Children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Hierarchy()) yield return go;
            }
        }

        /// <summary>Awake (once) and OnEnable for every component that is now alive.</summary>
        internal void Wake()
        {
            foreach (GameObject go in Hierarchy().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToArray()) mb.Wake();
            }
        }

        internal void Sleep()
        {
            foreach (GameObject go in Hierarchy().ToArray())
            {
                foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.Awoken && mb.EnabledField) Host.Send(mb, "OnDisable");
                }
            }
        }

        internal Component AddComponentQuietly(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponentQuietly(typeof(T));
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null && activeInHierarchy) mb.Wake();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            return Hierarchy().Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = _Transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// A tag that no object carries gives an empty array here, unlike Unity, which throws for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        private GameObject _GameObject;

        internal void Attach(GameObject go) { _GameObject = go; }

        public GameObject gameObject { get { return _GameObject; } }
        public Transform transform { get { return _GameObject.transform; } }
        public string tag { get { return _GameObject.tag; } }
        /// <summary>
        /// Only the getter is overridden. Setting name on a component stores the component's own
        /// value and leaves the GameObject's name unchanged, unlike Unity, where this renames the
        /// GameObject.
        /// </summary>
        public override string name { get { return _GameObject.name; } }

        public T GetComponent<T>() where T : class { return _GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return _GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return _GameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() where T : class { return _GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool EnabledField = true;

        public bool enabled
        {
            get { return EnabledField; }
            set
            {
                if (EnabledField == value) return;
                EnabledField = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.Awoken && gameObject.activeInHierarchy) Host.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        internal void Wake()
        {
            if (!Awoken)
            {
                Awoken = true;
                Host.Send(this, "Awake");
            }
            if (EnabledField && !_Destroyed) Host.Send(this, "OnEnable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Host.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Host.FindMessage(GetType(), methodName, 0).Invoke(this, null);
            Coroutine coroutine = StartCoroutine(routine);
            coroutine.MethodName = methodName;
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.Owner == this && c.Routine == routine); }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(c => c.Owner == this && c.MethodName == methodName); }
        public void StopCoroutine(Coroutine coroutine) { Host.StopCoroutines(c => c == coroutine); }
        public void StopAllCoroutines() { Host.StopCoroutines(c => c.Owner == this); }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _Parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return _Parent; } }
        public Transform root { get { return _Parent == null ? this : _Parent.root; } }

        public Vector3 position
        {
            // World position and rotation ignore scale because this Transform has none, unlike
            // Unity, whose world positions include the parents' scale.
            get { return _Parent == null ? localPosition : _Parent.position + _Parent.rotation * localPosition; }
            set { localPosition = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position); }
        }

        public Quaternion rotation
        {
            get { return _Parent == null ? localRotation : _Parent.rotation * localRotation; }
            set { localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (_Parent != null) _Parent.Children.Remove(this);
            _Parent = newParent;
            if (_Parent != null) _Parent.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
