// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events), the event system's
// raycasts (UnityEngine.EventSystems) and scene loading (UnityEngine.SceneManagement).
// UI positions are screen pixels, origin bottom left; a RectTransform's rect is centred on it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>The value is kept between minValue and maxValue, also when they change.</summary>
    public class Slider : Selectable
    {
        float min, max = 1, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A new value calls the listeners; setting the same value does not.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Canvas : Behaviour { }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>Hits the raycast targets under this raycaster's canvas.</summary>
        public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> results)
        {
            foreach (GameObject go in EventSystems.EventSystem.Hits(eventData.position))
                for (Transform t = go.transform; t != null; t = t.parent)
                    if (t == transform) { results.Add(new EventSystems.RaycastResult { gameObject = go }); break; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake() { current = this; }

        /// <summary>A point is over UI where it lies in the rect of an active raycast target.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            foreach (GameObject go in Hits(eventData.position)) results.Add(new RaycastResult { gameObject = go });
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        internal static List<GameObject> Hits(Vector2 p)
        {
            var hits = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                Graphic g = go.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !g.enabled || !go.activeInHierarchy || !(go.transform is RectTransform rt)) continue;
                Rect r = rt.rect;
                Vector3 c = rt.position;
                if (new Rect(c.x + r.x * rt.localScale.x, c.y + r.y * rt.localScale.y, r.width * rt.localScale.x, r.height * rt.localScale.y).Contains(p))
                    hits.Add(go);
            }
            return hits;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>The host says how a scene is built; LoadScene builds it through this.</summary>
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        /// <summary>At the end of the frame the scene's objects go and the named scene is built again.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        internal static void Build(string sceneName) => scenes[sceneName]();
    }
}
