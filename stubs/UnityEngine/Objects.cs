// The engine's stand-in: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object counts as null, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = StandInEngine.Clone(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) StandInEngine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) StandInEngine.DestroyNow(obj); }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            StandInEngine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            StandInEngine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, turning an object off calls no OnDisable, and turning it back on sends
        /// OnEnable only to components never woken before, not to every enabled one.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) StandInEngine.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
            if (type == typeof(RectTransform)) return ToRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            StandInEngine.Activate(this);
            return c;
        }

        RectTransform ToRectTransform()
        {
            if (transform is RectTransform rect) return rect;
            Transform old = transform;
            rect = new RectTransform { gameObject = this };
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            foreach (Transform child in old.children.ToList()) child.SetParent(rect, false);
            rect.SetParent(old.parent, false);
            old.SetParent(null, false);
            components[components.IndexOf(old)] = rect;
            transform = rect;
            return rect;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // This object's own components come first, then those of its active children.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object uses gives an empty result here; Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => StandInEngine.Active().Where(g => g.tag == tag).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<Renderer>().material = new Material { name = "Default-Material" };
            // A cube comes with a box collider, as in the engine.
            g.AddComponent<BoxCollider>();
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls neither OnEnable nor OnDisable here, where Unity calls one of them
        /// whenever the value changes on an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
        internal bool awake, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This starts the routine even on an inactive object; Unity refuses that, logs an error
        /// and runs nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => StandInEngine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl);

        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPos);
            set
            {
                if (parent == null) { localPos = value; return; }
                Vector3 d = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPos = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value.Normalized() : (Quaternion.Inverse(parent.rotation) * value).Normalized();
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Keeping the world place restores position and rotation but leaves localScale as it was;
        /// Unity also changes localScale so that the world scale stays the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
            if (newParent != null && gameObject.activeInHierarchy) StandInEngine.Activate(gameObject);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public enum Space { World, Self }
    public enum PrimitiveType { Cube }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int frame;
    }
}
