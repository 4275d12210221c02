// Stands in for Unity's engine (not Unity's code): Debug, Time, Application, Input, PlayerPrefs and
// SceneManagement, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Unity also caps deltaTime at Time.maximumDeltaTime; this stub scales whatever step the
        /// host sets, however long.
        /// </summary>
        public static float deltaTime
        {
            get { return unscaledDeltaTime * timeScale; }
        }
    }

    public static class Application
    {
        internal static bool quit;

        /// <summary>
        /// Ends the host's loop.
        /// </summary>
        public static void Quit()
        {
            quit = true;
        }
    }

    public enum KeyCode
    {
        UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    /// <summary>
    /// Kept for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity saves these to disk so they last between runs, while here they live only in this
        /// dictionary.
        /// </summary>
        internal static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame, through Host.
    /// </summary>
    public static class SceneManager
    {
        internal static int activeIndex = -1;
        internal static int pendingIndex = -1;
        internal static AsyncOperation pendingOperation;

        public static void LoadScene(int sceneBuildIndex)
        {
            pendingIndex = sceneBuildIndex;
            pendingOperation = null;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeIndex < 0 ? "" : Host.scenes[activeIndex].name, buildIndex = activeIndex };
        }
    }
}
