// Stand-in for Unity's UI and pointer events: the components hold their values; the host sends the pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// Setting text fires no onValueChanged here, unlike Unity's InputField.
        /// </summary>
        public string text = "";
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // There is no interactable check, unlike Unity's Button, which also ignores clicks
            // while not interactable.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public bool isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                isOn = !isOn;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right
        }

        public InputButton button;
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
