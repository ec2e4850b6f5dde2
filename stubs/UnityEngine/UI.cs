// Plain stand-in for Unity's UI, events and event system (not Unity's code): the components keep
// their values, and toggles, sliders and input fields raise onValueChanged when a value changes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() => calls.ToArray().ForEach(c => c());
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) => calls.ToArray().ForEach(c => c(arg0));
    }

    internal static class CallList
    {
        internal static void ForEach<T>(this T[] calls, Action<T> invoke) => Array.ForEach(calls, invoke);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool value;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => value;
            set { if (this.value != value) { this.value = value; onValueChanged.Invoke(value); } }
        }

        public void SetIsOnWithoutNotify(bool value) => this.value = value;
    }

    public class Slider : Selectable
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            // Unity's Slider clamps a set value to its minValue..maxValue range and rounds it when
            // wholeNumbers is on; this stub keeps any float as given, so a value such as 7 stays 7
            // here.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }

    public class InputField : Selectable
    {
        private string current = "";

        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public int caretPosition { get; set; }

        public string text
        {
            get => current;
            set { if (current != value) { current = value ?? ""; onValueChanged.Invoke(current); } }
        }

        /// <summary>
        /// The body is empty in this stub, whereas Unity's ActivateInputField focuses the field and
        /// starts text editing.
        /// </summary>
        public void ActivateInputField() { }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
