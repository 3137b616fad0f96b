// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI: a UI text component that holds its text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField] string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; } }
    }
}
