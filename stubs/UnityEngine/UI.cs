// Stand-in for Unity's UI system: UnityEngine.UI (Selectable, Button, Navigation, Image, Text),
// UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems (EventSystem and its event
// data). Nothing is drawn; the host calls the pointer handlers itself.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => this.listeners += call;

        public void Invoke() => this.listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected void OnEnable()
        {
            current = this;
        }

        /// <summary>Deselects the old selection and selects the new one, unless it is already selected.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.currentSelectedGameObject)
            {
                return;
            }
            BaseEventData eventData = new BaseEventData(this);
            this.currentSelectedGameObject?.GetComponent<UI.Selectable>()?.OnDeselect(eventData);
            this.currentSelectedGameObject = selected;
            selected?.GetComponent<UI.Selectable>()?.OnSelect(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { Automatic, Explicit }

        public Mode mode { get; set; }

        public Selectable selectOnUp { get; set; }

        public Selectable selectOnDown { get; set; }

        public Selectable selectOnLeft { get; set; }

        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation { get; set; }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }

        /// <summary>
        /// Empty here. In Unity, Selectable selects its GameObject on an interactable left-button
        /// press, so in this stub a press changes no selection.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>
        /// These invoke onClick unconditionally. Unity's Button requires it to be active and
        /// interactable, and OnPointerClick also requires a left-button click.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => this.onClick.Invoke();

        public virtual void OnPointerClick(PointerEventData eventData) => this.onClick.Invoke();
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
