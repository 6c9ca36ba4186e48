// Stand-in for Unity's scene list (the build settings): the host registers each scene's builder by name, in build
// order, and Application.LoadLevel builds it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal class Entry
        {
            internal string name;
            internal Action build;
        }

        static List<Entry> scenes = new List<Entry>();

        /// <summary>
        /// The scene's build index is the number of scenes added before it.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new Entry { name = name, build = build });
        }

        internal static Entry Find(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index] : null;
        }

        internal static Entry Find(string name)
        {
            return scenes.Find(s => s.name == name);
        }
    }
}
