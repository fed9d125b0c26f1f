// Stand-in for the game engine: its objects, components and scripts, with only the members that
// src/ and the host (example/, tests/) call. It is not the engine; see README.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastID;
        readonly int instanceID = ++lastID;
        public string name;

        public int GetInstanceID(){
            return instanceID;
        }

        // Copies the object with its components and their values; the copy joins the scene.
        public static GameObject Instantiate(GameObject original){
            // The copy keeps the original's name, whereas Unity names an instantiated copy with a
            // (Clone) suffix.
            GameObject copy = new GameObject(original.name){ tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.position = original.transform.position;
            copy.transform.parent = original.transform.parent;
            foreach(Component component in original.components.Skip(1)){
                copy.components.Add(component.CopyTo(copy));
            }
            Engine.AwakeAll();
            return copy;
        }

        public static void Destroy(Object obj){
            // Only a GameObject is removed here, and at once; a component passed in is ignored.
            // Unity removes either one after the current Update loop.
            if(obj is GameObject gameObject){
                gameObject.inScene = false;
                Engine.objects.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name){
            this.name = name;
            components.Add(new Transform{ gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public bool activeInHierarchy => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name){
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag){
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public void SetActive(bool value){
            activeSelf = value;
            if(value){
                Engine.AwakeAll();
            }else{
                Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string tag){
            return this.tag == tag;
        }

        public T GetComponent<T>() where T : Component{
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new(){
            T component = new T{ gameObject = this };
            components.Add(component);
            Engine.AwakeAll();
            return component;
        }

        // Calls the method of that name, private ones too, on each script of the object.
        public void SendMessage(string methodName, object value){
            foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()){
                Engine.Call(script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal Component CopyTo(GameObject owner){
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Transform parent { get; set; }
        public Vector3 eulerAngles { get; private set; }

        public void Rotate(Vector3 axis, float angle){
            eulerAngles += axis * angle;
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its first yield at once; Engine.Step resumes it.
        public void StartCoroutine(IEnumerator routine){
            Engine.Resume(new Engine.Routine{ owner = this, body = routine });
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}
