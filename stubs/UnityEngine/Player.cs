// Stand-in for the Unity engine's player loop and scene manager: the host lists the build's scenes, starts one
// and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// The build's scenes by index: a name and the code that makes its objects.
        /// </summary>
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string Name, Action Build)>();
        internal static readonly List<Object> Doomed = new List<Object>();

        public static bool Running { get; internal set; }

        /// <summary>
        /// Clears everything, kept objects too, and loads the scene as a fresh start.
        /// </summary>
        public static void Start(string scene)
        {
            foreach (var gameObject in GameObject.Scene.ToList())
                gameObject.Kill();
            Doomed.Clear();
            Time.time = 0;
            EventSystem.current.PointerOverUI = false;
            Running = true;
            SceneManager.LoadScene(scene);
            SceneManager.Apply();
        }

        /// <summary>
        /// Pending Starts, then Updates, then destroys and a pending scene load.
        /// </summary>
        public static void Frame()
        {
            foreach (var behaviour in Object.FindObjectsOfType<Behaviour>())
            {
                if (behaviour.Live && !behaviour.Started)
                {
                    behaviour.Started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (var behaviour in Object.FindObjectsOfType<Behaviour>())
            {
                if (behaviour.Live && behaviour.Started)
                    behaviour.Send("Update");
            }
            for (var i = 0; i < Doomed.Count; i++)
                Doomed[i].Kill();
            Doomed.Clear();
            SceneManager.Apply();
            Input.Pressed.Clear();
            Input.Axes.Clear();
            Time.time += Time.deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static Scene _active;
        private static int? _pending;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName) => LoadScene(Player.Scenes.FindIndex(s => s.Name == sceneName));

        public static void LoadScene(int sceneBuildIndex) => _pending = sceneBuildIndex;

        internal static void Apply()
        {
            if (_pending is not int index)
                return;
            _pending = null;
            foreach (var gameObject in GameObject.Scene.Where(g => !g.Kept && g.transform.parent == null).ToList())
                gameObject.Kill();
            _active = new Scene { name = Player.Scenes[index].Name, buildIndex = index };
            Player.Scenes[index].Build();
        }
    }
}
