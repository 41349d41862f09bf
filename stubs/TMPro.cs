// Stand-in for TextMesh Pro (namespace TMPro): not the real package, only the text members that
// src/ uses; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        string Value = string.Empty;

        public string text { get { return Value; } set { Value = value ?? string.Empty; } }
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TMP_InputField : Behaviour
    {
        string Value = string.Empty;

        public string text { get { return Value; } set { Value = value ?? string.Empty; } }
    }
}
