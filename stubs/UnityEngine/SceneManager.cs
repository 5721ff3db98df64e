// Stand-in for Unity's scene loading: the host registers a builder for each scene name, which
// makes the scene's objects as a loaded scene would hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static AsyncOperation loading;
        static string loadingScene;

        public static void Register(string _scene, Action _builder) => builders[_scene] = _builder;

        /// <summary>Destroys the current scene's objects and runs the scene's builder; Awake follows it.</summary>
        public static void LoadScene(string _scene)
        {
            Action builder = builders[_scene];
            GameObject.scene.ToList().ForEach(Object.Destroy);
            Engine.building = true;
            try { builder(); } finally { Engine.building = false; }
            Engine.AwakeActive();
        }

        /// <summary>The load takes one second of frames, then the scene is replaced.</summary>
        public static AsyncOperation LoadSceneAsync(string _scene)
        {
            loadingScene = _scene;
            return loading = new AsyncOperation();
        }

        internal static void Advance()
        {
            if (loading == null) return;
            loading.progress = Math.Min(1, loading.progress + Time.deltaTime);
            if (loading.progress < 1) return;
            loading.isDone = true;
            loading = null;
            LoadScene(loadingScene);
        }
    }
}
