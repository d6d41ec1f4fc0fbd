// Stand-in for Unity's modules that the scripts use: the NavMesh agent (with no navmesh), UI, scene loading,
// Unity Ads (an ad service: nothing is fetched or shown) and Standard Assets' CrossPlatformInput.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        // Each frame: straight toward the destination at its speed, until it arrives.
        internal void Move()
        {
            if (!hasPath) return;
            var way = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude > step) transform.position += way.normalized * step;
            else
            {
                transform.position = destination;
                hasPath = false;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
        public Transform rectTransform => transform;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    // The button's target graphic is the Image beside it.
    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Each scene's contents, handed in by the host: an action that makes the scene's objects.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;
        static string next;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => next = sceneName;

        internal static void Finish()
        {
            if (next == null) return;
            Engine.objects.Clear();
            Engine.routines.Clear();
            active.name = next;
            next = null;
            scenes[active.name]();
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized;
        public static readonly List<string> shown = new List<string>();

        public static void Initialize(string gameId) => isInitialized = true;

        /// <summary>
        /// Every placement is ready once initialized here, whatever its id, unlike Unity Ads, which
        /// reports each placement's own state.
        /// </summary>
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId)
        {
            Console.WriteLine("Ad " + placementId);
            shown.Add(placementId);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);

        public static void SetAxis(string name, float value) => axes[name] = value;

        // A press is seen for the whole of the next frame, and then no more.
        public static bool GetButtonDown(string name) => pressed.GetValueOrDefault(name) == Engine.frame;

        public static void SetButtonDown(string name) => pressed[name] = Engine.frame + 1;
    }
}
