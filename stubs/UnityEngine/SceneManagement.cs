// A plain stand-in for the Unity engine's scene manager: a load is carried out by Engine at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) => this.name = name;
    }

    public static class SceneManager
    {
        public static event Action<Scene> sceneLoaded;
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene());
        internal static void Reset() => sceneLoaded = null;
    }
}
