// Stand-in for the game engine: the frame step, coroutines, time, input, resources, scenes and the
// application, with only the members that src/ and the host (example/, tests/) call. It is not the
// engine; see README.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: it runs the frames.
    public static class Engine
    {
        /// <summary>
        /// Each frame advances Time.time by a fixed 0.02 s times timeScale, unlike Unity, where the
        /// length of a frame varies.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        // One frame: time, motion, Start, Update, then the coroutines whose wait is over.
        public static void Step(){
            frame++;
            float step = FrameTime * Time.timeScale;
            Time.time += step;
            GameObject[] live = objects.Where(o => o.activeInHierarchy).ToArray();
            foreach(Rigidbody body in live.SelectMany(o => o.components.OfType<Rigidbody>())){
                body.transform.position += body.velocity * step;
            }
            MonoBehaviour[] scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach(MonoBehaviour script in scripts){
                if(script.gameObject.activeInHierarchy && started.Add(script)){
                    Call(script, "Start");
                }
            }
            foreach(MonoBehaviour script in scripts){
                if(script.gameObject.activeInHierarchy && started.Contains(script)){
                    Call(script, "Update");
                }
            }
            foreach(Routine routine in routines.ToArray()){
                if(!routine.owner.gameObject.activeInHierarchy){
                    routines.Remove(routine);
                }else if(routine.frame < frame && Time.time >= routine.until && routines.Contains(routine)){
                    Resume(routine);
                }
            }
            Input.keysDown.Clear();
        }

        internal static void Resume(Routine routine){
            routines.Remove(routine);
            if(routine.body.MoveNext()){
                routine.frame = frame;
                routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                routines.Add(routine);
            }
        }

        internal static void AwakeAll(){
            foreach(GameObject o in objects.Where(o => o.activeInHierarchy).ToArray()){
                foreach(MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToArray()){
                    if(awoken.Add(script)){
                        Call(script, "Awake");
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour script, string methodName, params object[] args){
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName){
            // The axis reads back exactly the value the host set, whereas Unity smooths keyboard
            // axes toward their target over several frames.
            return axes.GetValueOrDefault(axisName);
        }

        public static bool GetKeyDown(KeyCode key){
            return keysDown.Contains(key);
        }

        // The host's part: an axis holds its value until it is set again.
        public static void SetAxis(string axisName, float value){
            axes[axisName] = value;
        }

        // The host's part: the key reads as pressed for the next frame only.
        public static void PressKey(KeyCode key){
            keysDown.Add(key);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max){
            // This float Range never returns max, since NextDouble stays below 1, whereas Unity's
            // float Range includes max.
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max){
            return random.Next(min, max);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object{
            return assets.GetValueOrDefault(path) as T;
        }

        // The host's part: the prefab leaves the scene and is loaded from the path.
        public static void Register(string path, GameObject prefab){
            Object.Destroy(prefab);
            assets[path] = prefab;
        }
    }

    public static class Debug
    {
        public static void Log(object message){
            System.Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds){
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit(){
            // Quit only records the request here; in Unity it closes a built player.
            quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, System.Action> builds = new Dictionary<string, System.Action>();
        static Scene active;

        // The host's part: the code that builds the scene of that name.
        public static void Register(string sceneName, System.Action build){
            builds[sceneName] = build;
        }

        // Replaces every object of the scene with a fresh build, at once.
        public static void LoadScene(string sceneName){
            // Unity finishes LoadScene in the next frame; here the old objects go and the build
            // runs within this call.
            foreach(GameObject o in Engine.objects.ToArray()){
                Object.Destroy(o);
            }
            active.name = sceneName;
            builds[sceneName]();
        }

        public static Scene GetActiveScene(){
            return active;
        }
    }
}
