// Stand-in for TextMeshPro: texts that keep what they show, and an input field the host types into.
using UnityEngine;

namespace TMPro {
    public class TMP_Text : Behaviour {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Behaviour {
        public string text = "";
        /// <summary>
        /// Settable here, read-only in TextMeshPro.
        /// </summary>
        public bool isFocused;
        public void DeactivateInputField() { isFocused = false; }
    }
}
