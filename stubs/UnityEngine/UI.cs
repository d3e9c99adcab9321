// Stand-in for UnityEngine.UI: graphics keep their values; selectables move along their explicit
// navigation, sliders step with left and right, toggles flip on submit, and buttons click.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public struct Navigation
    {
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public Navigation navigation;

        /// <summary>A move from the input module: one step along the navigation.</summary>
        internal virtual void Move(int x, int y)
        {
            Selectable next = y > 0 ? navigation.selectOnUp : y < 0 ? navigation.selectOnDown : x > 0 ? navigation.selectOnRight : navigation.selectOnLeft;
            if (next != null)
                EventSystem.current.SetSelectedGameObject(next.gameObject);
        }
    }

    public class Button : Selectable, ISubmitHandler, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Both invoke onClick without checking whether the button is active or interactable, which
        /// Unity's Button checks, and OnPointerClick ignores which mouse button was used.
        /// </summary>
        public void OnSubmit(BaseEventData eventData) { onClick.Invoke(); }
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float m_Value;

        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == m_Value)
                    return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        /// <summary>Left and right step the value by a tenth of its range.</summary>
        internal override void Move(int x, int y)
        {
            if (y == 0 && x != 0)
                value += x * (maxValue - minValue) * 0.1f;
            else
                base.Move(x, y);
        }
    }

    public class Toggle : Selectable, ISubmitHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value == m_IsOn)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Flips on submit with no interactable check, unlike Unity's Toggle, and there is no
        /// pointer click handler, which Unity's Toggle has.
        /// </summary>
        public void OnSubmit(BaseEventData eventData) { isOn = !isOn; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public virtual void CalculateLayoutInputHorizontal() { }
    }

    public class HorizontalLayoutGroup : LayoutGroup { }
}
