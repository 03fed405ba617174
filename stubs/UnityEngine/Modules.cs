/*
 * Stand-in for the rest of Unity's API that the scripts use: Input (keys and mouse that the start
 * sets for each frame), KeyCode, Application, Debug, scene loading (SceneManager, with builders
 * that the start registers in place of scene files), the UI Text, the event system's types, and
 * the AOT attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, Space, LeftControl, LeftShift, R, P }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool click;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Sets what the player holds in the coming frames: a key not held before is down in the
        /// first of them, and a left click goes down at a screen point for one frame.
        /// </summary>
        public static void Set(KeyCode[] keys, Vector3? clickAt = null)
        {
            down = new HashSet<KeyCode>(keys);
            down.ExceptWith(held);
            held = new HashSet<KeyCode>(keys);
            click = clickAt.HasValue;
            mousePosition = clickAt ?? mousePosition;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && click;

        /// <summary>
        /// -1, 0 or 1 from the arrow keys and WASD; other axes stay at 0.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Pressed(KeyCode.RightArrow, KeyCode.D) - Pressed(KeyCode.LeftArrow, KeyCode.A),
            "Vertical" => Pressed(KeyCode.UpArrow, KeyCode.W) - Pressed(KeyCode.DownArrow, KeyCode.S),
            _ => 0,
        };

        static float Pressed(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1 : 0;
    }

    public static class Application
    {
        public static string loadedLevelName => SceneManager.loaded;

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        public static void LoadLevelAsync(string name) => SceneManager.LoadScene(name);

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string loaded;

        /// <summary>
        /// Names a scene and the code that builds its objects, in place of a scene file.
        /// </summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>
        /// Destroys the scene and builds the named one, then wakes it; an unknown name changes
        /// nothing.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName ?? "", out var build))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: no scene of that name is registered.");
                return;
            }
            Engine.Unload();
            loaded = sceneName;
            build();
            Engine.WakeScene();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
