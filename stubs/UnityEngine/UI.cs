// Stand-in for the Unity engine API (UnityEngine.UI widgets): plain C#, no renderer, physics or
// window system. Widgets are plain state: nothing is laid out or drawn, and setting a value raises
// the widget's event as a user edit would.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and its object active in the hierarchy.</summary>
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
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

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;
        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1, val;
        public float minValue { get { return min; } set { min = value; this.value = val; } }
        public float maxValue { get { return max; } set { max = value; this.value = val; } }
        /// <summary>Clamped to [minValue, maxValue]; a new value raises onValueChanged.</summary>
        public float value
        {
            get { return val; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == val) return;
                val = v; onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float val;
        /// <summary>Clamped to [0, 1].</summary>
        public float value { get { return val; } set { val = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>Raised by whoever ends the edit (the start program or a test).</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent;
        string txt = "";
        /// <summary>Also shown in textComponent; a new value raises onValueChanged.</summary>
        public string text
        {
            get { return txt; }
            set
            {
                value = value ?? "";
                if (textComponent != null) textComponent.text = value;
                if (value == txt) return;
                txt = value; onValueChanged.Invoke(value);
            }
        }
    }
}
