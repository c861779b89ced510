using UnityEngine;

namespace Play
{
    /// <summary>A scene's NGUI button or slider, as the engine's scene declared it: a label and the object and method it sends its message to.</summary>
    public class SceneButton : MonoBehaviour
    {
        public string label;
        public GameObject target;
        public string method;
        public object argument;
        /// <summary>For a slider: the slider whose value is set first and sent as the argument.</summary>
        public UISlider slider;

        public void Press(float value)
        {
            if (slider)
            {
                slider.sliderValue = value;
                target.SendMessage(method, value);
            }
            else if (argument != null) target.SendMessage(method, argument);
            else target.SendMessage(method);
        }
    }
}
