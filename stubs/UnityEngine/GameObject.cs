// Stand-in for the Unity engine (UnityEngine): GameObject and SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// A named object in the scene holding a Transform and components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        /// <summary>Set by Resources.Register: the root of a prefab, never alive itself.</summary>
        internal bool assetRoot;
        readonly Transform transformComponent;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            objectName = name;
            transformComponent = new Transform();
            AddInternal(transformComponent);
            EngineHost.gameObjects.Add(this);
        }

        public Transform transform { get { return transformComponent; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeFlag)
                    return false;
                Transform parent = transformComponent.parentTransform;
                return (object)parent == null ? !assetRoot : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activating runs Awake/OnEnable below it at once; deactivating runs OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            activeFlag = value;
            EngineHost.RefreshTree(this);
        }

        /// <summary>The first component that is a T (base classes and interfaces match too).</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed)
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            AddInternal(c);
            if (c is MonoBehaviour mb)
                EngineHost.Refresh(mb);
            return c;
        }

        internal void AddInternal(Component c)
        {
            c.owner = this;
            components.Add(c);
            EngineHost.Register(c);
        }

        /// <summary>The first object of that name that is active in the scene, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.gameObjects)
                if (go.objectName == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name (private too) on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Send(mb, methodName, value))
                    received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
