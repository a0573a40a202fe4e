// Stand-in for Unity's built-in components that the scripts use: UI (Text, InputField, Image,
// Button, Slider, ScrollRect), Camera, AudioSource (no sound device: Play does nothing),
// Animator (no animation: SetInteger does nothing), NavMeshAgent (walks straight to its
// destination) and the EventSystems handlers.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        public void SetInteger(string name, int value) { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;
        public Vector3 destination { get => target; set { target = value; hasTarget = true; } }

        void Update()
        {
            if (!hasTarget) return;
            var way = target - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? target : transform.position + way * (step / way.magnitude);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class InputField : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour { public bool interactable = true; }

    public class Slider : Behaviour
    {
        float max = 1, current;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, 0, max); }
    }

    /// <summary>
    /// A plain field here: setting it moves no content and raises no onValueChanged, while Unity's
    /// ScrollRect repositions its content and notifies listeners.
    /// </summary>
    public class ScrollRect : Behaviour { public float horizontalNormalizedPosition; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
