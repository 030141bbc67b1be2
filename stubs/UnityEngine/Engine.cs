// A stand-in for the Unity engine, not the engine itself: the host side that loads scenes, runs
// frames and clicks, for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static string nextScene;
        internal static double time;
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Starts afresh: every object goes, and the scene loads with the next frame.
        /// </summary>
        public static void Boot(string sceneName)
        {
            objects.ToList().ForEach(Remove);
            invokes.Clear();
            contacts.Clear();
            quit = false;
            nextScene = sceneName;
        }

        /// <summary>
        /// One frame: scene load, Awake, Start, Update, due Invoke calls, then trigger contacts.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            if (nextScene != null)
            {
                objects.Where(o => o.transform.parent == null && !o.keep).ToList().ForEach(Remove);
                scene = nextScene;
                nextScene = null;
                scenes[scene]();
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake", null);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start", null);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                behaviour.Send("Update", null);
            }
            foreach (var call in invokes.Where(c => c.due <= time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.gameObject.destroyed)
                {
                    call.target.Send(call.method, null);
                }
            }
            Touch();
            Input.keyDown = null;
        }

        /// <summary>
        /// Colliders less than one unit apart in x and in y touch.
        /// </summary>
        static void Touch()
        {
            List<Collider2D> colliders = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 a = colliders[i].transform.position;
                    Vector3 b = colliders[j].transform.position;
                    // Contact is a distance test on positions alone, unlike Unity, which tests
                    // each collider's shape.
                    if (Math.Abs(a.x - b.x) < 1 && Math.Abs(a.y - b.y) < 1)
                    {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            // Only OnTriggerStay2D and OnTriggerExit2D are sent here. Unlike Unity,
            // OnTriggerEnter2D is never sent when contact begins.
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!b.gameObject.destroyed)
                {
                    Send(a.gameObject, "OnTriggerStay2D", b);
                }
                if (!a.gameObject.destroyed)
                {
                    Send(b.gameObject, "OnTriggerStay2D", a);
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Except(touching))
            {
                Send(a.gameObject, "OnTriggerExit2D", b);
                Send(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = touching;
        }

        static void Send(GameObject to, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in to.components.OfType<MonoBehaviour>().ToList())
            {
                if (!to.destroyed)
                {
                    behaviour.Send(message, args);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        /// <summary>
        /// Moves the mouse onto the object and clicks it: a button's onClick, else OnMouseDown.
        /// </summary>
        public static void Click(GameObject target)
        {
            Input.mousePosition = target.transform.position;
            UI.Button button = target.GetComponent<UI.Button>();
            if (button != null)
            {
                button.onClick();
            }
            else
            {
                Send(target, "OnMouseDown");
            }
        }

        internal static void Remove(GameObject target)
        {
            target.destroyed = true;
            objects.Remove(target);
            target.transform.children.ToList().ForEach(c => Remove(c.gameObject));
        }
    }
}
