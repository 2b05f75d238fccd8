// A stand-in for the Unity engine (not Unity itself): the plain components, time, screen, keys and scene loads
// that src/ calls. Nothing is drawn and no sound is made: a sound only knows whether it plays.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX, flipY;
    }

    public class Sprite : Object { }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * deltaTime;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    // The keyboard is the one device: the example and the tests say which keys are held from the next frame on.
    public static class Input
    {
        static HashSet<KeyCode> next = new(), held = new(), before = new();

        public static void Hold(params KeyCode[] keys) => next = new HashSet<KeyCode>(keys);

        internal static void NextFrame()
        {
            before = held;
            held = new HashSet<KeyCode>(next);
        }

        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Held(KeyCode.RightArrow) - Held(KeyCode.LeftArrow)
            : Held(KeyCode.UpArrow) - Held(KeyCode.DownArrow);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        static float Held(KeyCode key) => held.Contains(key) ? 1 : 0;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The index last asked for, read by the example and the tests; Engine.Reset clears it.
        public static int? requestedScene { get; internal set; }
        internal static bool unloading;

        // At the end of this frame every object of the scene is destroyed, as Unity unloads it.
        public static void LoadScene(int sceneBuildIndex)
        {
            requestedScene = sceneBuildIndex;
            unloading = true;
        }
    }
}
