// Stand-in for Unity's runtime services and plain components: Time, Input, Screen, Camera, Application,
// Debug, Animator, AudioSource, renderers, Rigidbody2D and the 2D colliders (no physics simulation).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            deltaTime = frame;
            time += frame;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Any button other than 0 reads false here, unlike Unity, which also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        // The host presses or releases the screen; the flag holds for the next frame only.
        public static void Press(Vector2 point)
        {
            mousePosition = point;
            down = true;
        }

        public static void Release(Vector2 point)
        {
            mousePosition = point;
            up = true;
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while in Unity they are read-only properties that
        /// give the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string version
        {
            get
            {
                Assembly game = Assembly.Load("BeatTheFood");
                return game.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            }
        }
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Out;

        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogError(object message) { Output.WriteLine("ERROR: " + message); }
        public static void LogException(Exception exception) { Output.WriteLine("EXCEPTION: " + exception.GetType().Name + ": " + exception.Message); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            // This assumes an orthographic camera with no rotation, unlike Unity, which also
            // applies the camera's rotation and any perspective projection.
            float unit = orthographicSize / (pixelHeight / 2f);
            Vector3 p = transform.position;
            return new Vector3(p.x + (point.x - pixelWidth / 2f) * unit, p.y + (point.y - pixelHeight / 2f) * unit, p.z + point.z);
        }
    }

    public sealed class Sprite : Object
    {
        public Bounds bounds = new Bounds { size = new Vector3(1, 1, 0) };
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public string state = "Idle";
        public float clipLength = 1;

        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) { return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state, length = clipLength } } }; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No clip is played, so isPlaying stays true until Stop, while in Unity it turns false
        /// once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 force;
        public bool sleeping;

        /// <summary>
        /// Forces only add up in this field and the mode is ignored, so nothing moves the body,
        /// while Unity's physics applies them.
        /// </summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) { force = force + f; sleeping = false; }
        public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) { AddForce(transform.rotation * f, mode); }
        public void Sleep() { sleeping = true; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
