// Stand-in for the Unity engine: the player loop, 2D physics and the pointer drag that the host
// drives, one call a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Component> components = new List<Component>();
        internal static List<GameObject> destroy_list = new List<GameObject>();

        /// <summary>
        /// Forgets the scene and the loaded prefs, as a new start of the program does.
        /// </summary>
        public static void Reset()
        {
            components.Clear();
            destroy_list.Clear();
            PlayerPrefs.prefs = null;
        }

        /// <summary>
        /// One frame of 0.02 s: Start, FixedUpdate, the physics step, Update, then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => s.isActiveAndEnabled && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            scripts.ForEach(s => { if (s.isActiveAndEnabled) Send(s, "FixedUpdate"); });
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().ToList())
            {
                body.Step();
            }
            scripts.ForEach(s => { if (s.isActiveAndEnabled) Send(s, "Update"); });
            foreach (GameObject obj in destroy_list)
            {
                obj.transform.parent?.children.Remove(obj.transform);
                Remove(obj);
            }
            destroy_list.Clear();
            Input.mouse_pressed = Input.mouse_released = false;
            Input.key_pressed = KeyCode.None;
        }

        static void Remove(GameObject obj)
        {
            obj.components.ForEach(c => components.Remove(c));
            foreach (Transform child in obj.transform)
            {
                Remove(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a script's message; what it throws goes to the log and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// A pointer drag from one screen point to another, sent to the drag handlers of the topmost
        /// object under the pointer, as the EventSystem does.
        /// </summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            MonoBehaviour target = components.OfType<MonoBehaviour>().LastOrDefault(s => s is IDragHandler && s.isActiveAndEnabled && Contains(s.transform, from));
            if (target == null)
            {
                return;
            }
            List<Component> handlers = target.gameObject.components;
            handlers.OfType<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(new PointerEventData { position = from }));
            handlers.OfType<IDragHandler>().ToList().ForEach(h => h.OnDrag(new PointerEventData { position = to }));
            handlers.OfType<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(new PointerEventData { position = to }));
        }

        /// <summary>
        /// The rect around the position; width and height swap when the object is turned 90°.
        /// </summary>
        static (Vector2 min, Vector2 max) Box(Transform transform)
        {
            Vector2 size = ((RectTransform)transform).sizeDelta;
            if (Math.Abs(transform.eulerAngles.z) % 180 == 90)
            {
                size = new Vector2(size.y, size.x);
            }
            Vector3 p = transform.position;
            return (new Vector2(p.x - size.x / 2, p.y - size.y / 2), new Vector2(p.x + size.x / 2, p.y + size.y / 2));
        }

        static bool Contains(Transform transform, Vector2 point)
        {
            var (min, max) = Box(transform);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        internal static bool Overlap(Transform a, Transform b, out Vector2 centre)
        {
            var (a_min, a_max) = Box(a);
            var (b_min, b_max) = Box(b);
            float x0 = Math.Max(a_min.x, b_min.x), x1 = Math.Min(a_max.x, b_max.x);
            float y0 = Math.Max(a_min.y, b_min.y), y1 = Math.Min(a_max.y, b_max.y);
            centre = new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
            return x0 < x1 && y0 < y1;
        }
    }
}
