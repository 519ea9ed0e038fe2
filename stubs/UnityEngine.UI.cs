// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the members
// the game's scripts call.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { public bool interactable = true; }
    /// <summary>
    /// This Button has no onClick event, unlike Unity's Button.
    /// </summary>
    public class Button : Selectable { }
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Sprite sprite; }
    public class ScrollRect : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        void Awake() => current = this;
    }

    public class PointerEventData
    {
        public Vector2 pressPosition, position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
