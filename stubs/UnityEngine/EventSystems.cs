// Stand-in for UnityEngine.EventSystems: the event system keeps the selected object and sends
// OnSelect to it; its input-module part sends Cancel, Submit and moves to the selected object,
// and a host's mouse click (EngineHost.Click) to the clicked object.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() { current = this; }

        protected override void Start()
        {
            if (firstSelectedGameObject != null)
                SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
                return;
            currentSelectedGameObject = selected;
            // Unlike Unity, which first sends OnDeselect to the object losing selection, this stub
            // sends only OnSelect, and only to the new object.
            if (selected != null)
                foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
                    handler.OnSelect(new BaseEventData(this));
        }

        /// <summary>The input module's part of a mouse click: the pointer enters the object,
        /// clicks it and leaves it.</summary>
        internal static void Click(GameObject target)
        {
            // Unlike Unity's input module, the click reaches only the target itself: no pointer
            // down or up is sent, and there is no search up its parents for a click handler.
            var pointer = new PointerEventData(current);
            foreach (IPointerEnterHandler handler in target.GetComponents<IPointerEnterHandler>())
                handler.OnPointerEnter(pointer);
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(pointer);
            foreach (IPointerExitHandler handler in target.GetComponents<IPointerExitHandler>())
                handler.OnPointerExit(pointer);
        }

        private void Update()
        {
            GameObject selected = currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy)
                return;
            if (Input.GetButtonDown("Cancel"))
                foreach (ICancelHandler handler in selected.GetComponents<ICancelHandler>())
                    handler.OnCancel(new BaseEventData(this));
            if (Input.GetButtonDown("Submit"))
                foreach (ISubmitHandler handler in selected.GetComponents<ISubmitHandler>())
                    handler.OnSubmit(new BaseEventData(this));
            if (Input.GetButtonDown("Horizontal") || Input.GetButtonDown("Vertical"))
                selected.GetComponent<UI.Selectable>()?.Move((int)Input.GetAxisRaw("Horizontal"), (int)Input.GetAxisRaw("Vertical"));
        }
    }
}
