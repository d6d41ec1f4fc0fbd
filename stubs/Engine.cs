// Stand-in for Unity (UnityEngine): the engine types that the game's scripts call, and Engine.Frame, the one call
// with which the host runs a frame as Unity's player loop does. There is no renderer, sound device or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;

        // Start of each new behaviour, FixedUpdate once for each fixed step that the frame's game time has passed (none
        // in some frames, none while time stands), Update, due coroutines and Invokes, the agents' moves, then destroyed
        // objects go and a pending scene load is done.
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            // Of Unity's messages only Start, FixedUpdate and Update are sent here; Awake,
            // OnEnable, LateUpdate and collision callbacks never run, unlike in Unity.
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            for (; Time.fixedTime + Time.fixedDeltaTime <= Time.time; Time.fixedTime += Time.fixedDeltaTime)
                foreach (var b in Live<MonoBehaviour>()) Call(b, "FixedUpdate");
            foreach (var b in Live<MonoBehaviour>()) Call(b, "Update");
            foreach (var r in routines.ToArray().Where(r => r.frame < frame && r.wake <= Time.time)) r.Step();
            foreach (var agent in Live<NavMeshAgent>()) agent.Move();
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
            SceneManager.Finish();
        }

        static IEnumerable<T> Live<T>() where T : Behaviour => Object.FindObjectsOfType<T>().Where(b => b.enabled);

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a destroyed GameObject leaves the scene here; a component passed in stays and keeps
        /// running, unlike Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The stand-in has no hierarchy: an object's children are none, so this finds the object's own.
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, routine = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void Invoke(string methodName, float time) => StartCoroutine(After(methodName, time));

        IEnumerator After(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public double wake;
        public int frame;

        public void Step()
        {
            frame = Engine.frame;
            if (routine.MoveNext()) wake = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            else Engine.routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;

        // No parents: the local position is the position.
        public Vector3 localPosition { get => position; set => position = value; }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public static class Time
    {
        // Unity's default fixed step, 50 a second, beside 60 frames a second.
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        internal static double time, fixedTime;
        /// <summary>
        /// Every frame is a sixtieth of a second times timeScale, unlike Unity, where deltaTime
        /// follows the real time the frame took.
        /// </summary>
        public static float deltaTime => timeScale / 60;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble never gives 1, so max is never returned, unlike Unity's float Range, which
        /// includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// Nothing moves a body here, with no gravity or collisions, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays set here, unlike Unity, which resets it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = 1;
    }

    // No sound device: playing is a no-op.
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }
}
