// Stand-in for the Unity engine's UnityEngine.UI components: they hold their values, and their UnityEvents
// (Button.onClick, Toggle/Slider/InputField.onValueChanged, InputField.onEndEdit) invoke their
// listeners. Nothing is drawn; layout rebuilds do nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color graphicColor = Color.white;

        public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";

        public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        bool interactableValue = true;
        Graphic graphic;

        public bool interactable { get { return interactableValue; } set { interactableValue = value; } }

        /// <summary>The target graphic; a button made in the editor carries an Image, so a blank one gets one when asked.</summary>
        public Image image
        {
            get { return (graphic ??= GetComponent<Image>() ?? gameObject.AddComponent<Image>()) as Image; }
            set { graphic = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float sliderValue;
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == sliderValue)
                    return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string textValue = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        /// <summary>Setting the text (by code or by a typing player) raises onValueChanged, as in Unity.</summary>
        public string text
        {
            get { return textValue; }
            set
            {
                string v = value ?? "";
                if (v == textValue)
                    return;
                textValue = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>What the player ending the edit does (Enter, or leaving the field): raises onEndEdit.</summary>
        public void StandInSubmit() { onEndEdit.Invoke(textValue); }
    }

    public class ScrollRect : UIBehaviour { }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
