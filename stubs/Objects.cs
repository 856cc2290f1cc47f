// Stand-in for the game engine (UnityEngine): objects, components, behaviours and transforms. It
// holds the members that src/ calls; those marked "host" are there for example/, which plays the
// engine's part. No rendering: what would be drawn is read off by example/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool dead => false;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.dead, bGone = b is null || b.dead;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Keeps the original's position as the local position under the parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = Source(original).transform;
            return Copy(original, parent, source.position, source.rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, null, position, rotation);

        static GameObject Source(Object original) => original as GameObject ?? ((Component)original).gameObject;

        static T Copy<T>(T original, Transform parent, Vector3 localPosition, Quaternion localRotation) where T : Object
        {
            var source = Source(original);
            var copy = source.Copy(parent, source.name + "(Clone)");
            copy.transform.localPosition = localPosition;
            copy.transform.localRotation = localRotation;
            Engine.Wake(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued for destruction in this stub; a component passed here
            // stays, unlike Unity, which removes that component from its object.
            if (obj is GameObject gameObject)
                Engine.doomed.Add(gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        // host: the components of type T on the active objects of the scene.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, destroyed;
        internal override bool dead => destroyed;

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        // Prefabs are kept outside the scene: never active there.
        public bool activeInHierarchy => activeSelf && !destroyed &&
            (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        // host
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        // host
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (value)
                Engine.Wake(this);
            else if (wasActive)
                Engine.Disable(this);
        }

        // Active scene objects only.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Copy(Transform parent, string copyName)
        {
            var copy = new GameObject(copyName) { layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components)
                copy.components.Add(component.CopyFor(copy));
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform, child.gameObject.name);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => gameObject.dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The copy keeps every field value of the original.
        internal Component CopyFor(GameObject owner)
        {
            // The clone's fields that refer to the original's own objects or components still
            // point at the originals in this stub, unlike Unity's Instantiate, which points them
            // at the matching parts of the copy.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Runs on scaled time, by method name.
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = Engine.Method(GetType(), methodName), due = Engine.clock + time, repeat = repeatRate });

        // Runs at once up to the first yield, as in the engine.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Resume(coroutine);
            return coroutine;
        }
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum Space { World, Self }

    // Turns about z only, as the game does; a child follows its parent's position and z rotation.
    public sealed class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // host
        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // The parent's localScale takes no part in a child's position in this stub, unlike
            // Unity, which scales the local offset by it.
            get => parent == null ? localPosition : parent.position + Turn(parent.rotation.angle, localPosition);
            set => localPosition = parent == null ? value : Turn(-parent.rotation.angle, value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Euler(0, 0, parent.rotation.angle + localRotation.angle);
            set => localRotation = Quaternion.Euler(0, 0, value.angle - (parent == null ? 0 : parent.rotation.angle));
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? Turn(rotation.angle, translation) : translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        /// <summary>
        /// In this stub the x and y angles and relativeTo are ignored and only z is added to the
        /// local angle, unlike Unity, which turns about all three axes, and in world space when
        /// asked.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => localRotation = Quaternion.Euler(0, 0, localRotation.angle + eulers.z);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Turn(float degrees, Vector3 v)
        {
            double a = degrees * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }
}
