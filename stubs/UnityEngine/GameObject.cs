// Stand-in for Unity's engine: GameObject (name, active flag, components, Find, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool hidden;
        internal bool inert;
        internal bool keepOnLoad;
        internal GameObject hiddenOwner;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            inert = Engine.buildingPrefab > 0;
            transformRef = new Transform();
            transformRef.owner = this;
            components.Add(transformRef);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformRef; (object)t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.ActiveChanged(this, after);
        }

        internal GameObject Root()
        {
            Transform t = transformRef;
            while ((object)t.parentTransform != null) t = t.parentTransform;
            return t.gameObject;
        }

        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component type");
            if (type == typeof(Transform)) return transformRef;
            if (type == typeof(RectTransform) && transformRef is RectTransform) return transformRef;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            if (c is RectTransform)
            {
                ((RectTransform)c).TakeOver(transformRef);
                components[components.IndexOf(transformRef)] = c;
                transformRef.destroyed = true;
                transformRef = (Transform)c;
                return c;
            }
            // UI graphics and canvases require a RectTransform, as in Unity.
            if ((c is UI.Graphic || c is Canvas) && !(transformRef is RectTransform)) AddComponent(typeof(RectTransform));
            components.Add(c);
            if (Engine.suspendAwake == 0) Engine.ComponentsCreated(new List<Component> { c });
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.destroyed) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            Deliver(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Deliver(methodName, value, true);
        }

        void Deliver(string methodName, object value, bool hasValue)
        {
            if (destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed) continue;
                MethodInfo m = null;
                object[] args = null;
                if (hasValue)
                {
                    foreach (MethodInfo candidate in Engine.FindMethods(c.GetType(), methodName, 1))
                    {
                        object arg;
                        if (!Fit(value, candidate.GetParameters()[0].ParameterType, out arg)) continue;
                        m = candidate;
                        args = new object[] { arg };
                        break;
                    }
                }
                if (m == null)
                {
                    MethodInfo[] plain = Engine.FindMethods(c.GetType(), methodName, 0);
                    if (plain.Length > 0) m = plain[0];
                    args = new object[0];
                }
                if (m == null) continue;
                received = true;
                object result = Engine.SafeInvoke(m, c, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static bool Fit(object value, Type target, out object arg)
        {
            arg = value;
            if (value == null) return !target.IsValueType || Nullable.GetUnderlyingType(target) != null;
            if (target.IsInstanceOfType(value)) return true;
            if (value is IConvertible && (target.IsPrimitive || target == typeof(string) || target.IsEnum))
            {
                try
                {
                    if (target.IsEnum) arg = Enum.ToObject(target, Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    else arg = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (!go.hidden && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
