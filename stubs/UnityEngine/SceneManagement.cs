// Stand-in for the Unity engine, not Unity's code: the scenes of the build, which the host
// registers with Host.AddScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Every object of the current scene goes, and the named scene is built afresh.
        public static void LoadScene(string sceneName)
        {
            Action build = scenes[sceneName];
            Host.Clear();
            active = new Scene { name = sceneName };
            build();
        }
    }
}
