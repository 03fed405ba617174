/*
 * Stand-in for Unity's object model (UnityEngine.dll): Object, GameObject, Component, Behaviour and
 * MonoBehaviour, with the members that the game's scripts and the start call. A new GameObject
 * joins the scene that Engine keeps; a destroyed one tests false.
 */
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

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// Copies a GameObject's hierarchy and components; public fields that point into the copied
        /// hierarchy point into the clone. The clone wakes at once.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(((GameObject)original).transform, null, map).gameObject;
            clone.name += "(Clone)";
            foreach (var (from, to) in map.Where(pair => pair.Key is not Transform and Component))
            {
                foreach (var field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object obj && map.TryGetValue(obj, out var copy) ? copy : value);
                }
            }
            Engine.Wake(clone);
            return clone;
        }

        static Transform Copy(Transform original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.gameObject.activeSelf };
            go.transform.parent = parent;
            go.transform.localPosition = original.localPosition;
            go.transform.localRotation = original.localRotation;
            map[original.gameObject] = go;
            map[original] = go.transform;
            foreach (var component in original.gameObject.components)
            {
                map[component] = go.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (var child in original.children)
            {
                Copy(child, go.transform, map);
            }
            return go.transform;
        }

        /// <summary>
        /// The object and its children leave the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Active().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            own = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        internal readonly Transform own;

        /// <summary>
        /// As in the engine, a destroyed object's transform can't be had.
        /// </summary>
        public Transform transform => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : own;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(go => go.name == name);

        /// <summary>
        /// Turning an object on wakes its behaviours that have not woken yet and enables them.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Calls the method of that name, private or public, on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches this object, then its ancestors.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Searches this object, then its active descendants depth first.
        /// </summary>
        public T GetComponentInChildren<T>() => InChildren<T>(transform);

        static T InChildren<T>(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return default;
            var found = t.gameObject.GetComponent<T>();
            foreach (var child in t.children)
            {
                if (found != null) break;
                found = InChildren<T>(child);
            }
            return found;
        }

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine up to its first yield now, and on from there as Engine's frames go by.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);

        public void StopAllCoroutines() => Engine.Stop(this);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
