// Stand-in for the Unity engine, not the engine: scene loading for the scripts in src/. The
// project hands in its build order, and whoever plays the scenes' part builds each loaded scene's
// objects on sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scenes in the build, in the project's order; a scene's place is its build index.
        /// </summary>
        public static string[] scenesInBuild = new string[0];

        public static event Action<Scene> sceneLoaded;

        static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Takes the current scene's objects away and makes sceneName the active scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.sceneObjects.Clear();
            activeScene = new Scene { name = sceneName, buildIndex = Array.IndexOf(scenesInBuild, sceneName) };
            sceneLoaded?.Invoke(activeScene);
        }
    }
}
