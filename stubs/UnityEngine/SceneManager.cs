// Stand-in for the Unity engine's UnityEngine.SceneManagement: a scene is a builder that the host registers
// under the scene's name; LoadScene unloads the current scene's objects at the end of the frame and runs it.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Registers the code that builds a scene; the build index is the order of registration.</summary>
        public static void StandInRegister(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static int sceneCountInBuildSettings { get { return scenes.Count; } }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { pending = scenes[sceneBuildIndex].Key; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(scenes[sceneBuildIndex].Key); }

        /// <summary>Loads a scene at once (the host's first scene, or a test's).</summary>
        public static void StandInLoadNow(string sceneName)
        {
            int index = scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            pending = null;
            Player.UnloadScene();
            active = new Scene { name = sceneName, buildIndex = index };
            scenes[index].Value();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void LoadPending()
        {
            if (pending != null)
                StandInLoadNow(pending);
        }
    }
}
