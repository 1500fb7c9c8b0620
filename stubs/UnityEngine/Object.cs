// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): a plain replacement that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original) as GameObject;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        /// <summary>
        /// Only a GameObject can be copied here; Unity also accepts a component, copies its whole
        /// object and returns the copy's matching component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var source = original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var made in map.Values.ToList()) Remap(made, map);
            copy.transform.parentTransform = null;
            foreach (var made in map.Values.OfType<GameObject>()) Engine.Register(made);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = new List<Component>();
            foreach (var component in source.components)
            {
                var c = (Component)component.MemberwiseClone();
                if (c is MonoBehaviour mono) mono.started = false;
                map[component] = c;
                copy.components.Add(c);
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map);
            return copy;
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var type = target.GetType(); type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(target);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(target, mapped);
                    else if (value is IList list && !(value is Array && !(value is Object[])))
                    {
                        var copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
                        for (int i = 0; i < list.Count; i++)
                        {
                            var item = list[i] is Object io && map.TryGetValue(io, out var m) ? m : list[i];
                            if (copy is Array) copy[i] = item; else copy.Add(item);
                        }
                        field.SetValue(target, copy);
                    }
                }
        }

        public static void Destroy(Object obj) { if (obj != null) Engine.pendingDestroy.Add(obj); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool isStatic;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This only sets the flag; Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            foreach (RequireComponent need in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            return component;
        }
        /// <summary>
        /// RequireComponent is not honoured here, unlike the generic overload and unlike Unity,
        /// where both overloads add required components.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && !c.destroyed) as T; }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponentInChildren<T>() where T : class
        {
            // An inactive object with no parent is still searched here; Unity returns a component
            // only from an active object.
            if (!activeInHierarchy && transform.parent != null) return null;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.active) continue;
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }
        public IEnumerable<Component> Components { get { return components.Where(c => !c.destroyed); } }

        public static GameObject Find(string name)
        {
            // Only a plain name is matched; Unity also accepts a path of names separated by
            // slashes.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.destroyed);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array in this stub, unlike Unity, which throws for a
            // tag that is not defined.
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy && !o.destroyed).ToArray();
        }

        /// <summary>Calls the named method on every behaviour of this object, whatever its visibility.</summary>
        public void SendMessage(string methodName, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.destroyed) Engine.Call(behaviour, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal WWW waitFor;
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>Position, rotation about z (all a 2D game needs) and the parent-child hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                var angle = eulerAngles.z;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
                localAngle = angle - (value == null ? 0 : value.eulerAngles.z);
            }
        }
        /// <summary>
        /// worldPositionStays is ignored: the local position is always kept, while the world angle
        /// is kept by the parent setter; Unity keeps both world values when it is true and both
        /// local values when it is false.
        /// </summary>
        public void SetParent(Transform value, bool worldPositionStays)
        {
            var local = localPosition;
            parent = value;
            localPosition = local;
        }
        public Vector3 position
        {
            // The parent's scale is not applied to the local position here; Unity's world position
            // includes it.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.TransformDirection(localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.RotateZ(value - parentTransform.position, -parentTransform.eulerAngles.z); }
        }
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, localAngle + (parentTransform == null ? 0 : parentTransform.eulerAngles.z)); }
            set { localAngle = value.z - (parentTransform == null ? 0 : parentTransform.eulerAngles.z); }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, eulerAngles.z); }
            set { eulerAngles = new Vector3(0, 0, value.z); }
        }
        public Vector3 up
        {
            get { return TransformDirection(Vector3.up); }
            set { if (value.sqrMagnitude > 0) eulerAngles = new Vector3(0, 0, Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg); }
        }
        public Vector3 TransformDirection(Vector3 direction) { return Vector3.RotateZ(direction, eulerAngles.z); }
        /// <summary>
        /// The x and y angles are ignored and z is added to the local angle.
        /// </summary>
        public void Rotate(float x, float y, float z) { localAngle += z; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
