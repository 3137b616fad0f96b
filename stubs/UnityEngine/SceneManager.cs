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
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Registers the code that builds a scene.</summary>
        public static void StandInRegister(string name, Action build)
        {
            scenes[name] = build;
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        /// <summary>Loads a scene at once (the host's first scene, or a test's).</summary>
        public static void StandInLoadNow(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            pending = null;
            Player.UnloadScene();
            active = new Scene { name = sceneName };
            build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void LoadPending()
        {
            if (pending != null)
                StandInLoadNow(pending);
        }
    }
}
