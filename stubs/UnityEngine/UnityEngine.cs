// A plain stand-in for Unity, which is an engine and is not rebuilt: only the members that the
// scripts in src/ and examples/Play call, behaving as the scripts expect. Nothing is rendered;
// PlayerLoop.EndFrame is the host's end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Clones a GameObject with a copy of each of its components; the behaviours of the clone
        /// start at the end of the frame.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
            where T : Object
        {
            GameObject source = (GameObject)(Object)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.SetParent(parent);
            foreach (Component component in source.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.Add(copy);
            }
            return (T)(Object)clone;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            pendingDestroy.Add(obj);
        }

        /// <summary>
        /// A destroyed object counts as null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            live.Add(this);
        }

        public static GameObject Find(string name)
        {
            return live.Find(o => o.name == name);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Add(component);
            return component;
        }

        internal void Add(Component component)
        {
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.unstarted.Add(behaviour);
            }
        }

        /// <summary>
        /// Calls the method, private ones too, on each of this object's behaviours.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.Call(methodName);
                }
            }
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            transform.SetParent(null);
            components.ForEach(c => c.destroyed = true);
            live.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        internal Transform parent;

        internal void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, null);
        }
    }

    public class Camera : Component
    {
        public static Camera main;

        /// <summary>
        /// Screen units are world units here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    /// <summary>
    /// The host's part of Unity's player loop; there are no Update calls, as every Update in the
    /// scripts is empty.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

        /// <summary>
        /// Carries out the pending Destroys, then calls Start once on every behaviour not yet
        /// started, those created meanwhile included, in the order they were made.
        /// </summary>
        public static void EndFrame()
        {
            foreach (Object obj in Object.pendingDestroy.ToArray())
            {
                obj.DestroyNow();
            }
            Object.pendingDestroy.Clear();
            for (int i = 0; i < unstarted.Count; i++)
            {
                if (unstarted[i] != null)
                {
                    unstarted[i].Call("Start");
                }
            }
            unstarted.Clear();
        }

        /// <summary>
        /// Drops every object, as loading an empty scene would.
        /// </summary>
        public static void NewScene()
        {
            foreach (GameObject obj in GameObject.live.ToArray())
            {
                obj.DestroyNow();
            }
            Object.pendingDestroy.Clear();
            unstarted.Clear();
        }
    }
}
