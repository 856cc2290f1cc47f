// Stand-in for TextMesh Pro (TMPro): texts and a dropdown that hold their values; example/ prints
// the texts in its status line instead of drawing them.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public sealed class TextMeshPro : TMP_Text { }

    public sealed class TextMeshProUGUI : TMP_Text { }

    public sealed class TMP_Dropdown : Component
    {
        // The index of the picked option; -1 while a placeholder shows.
        public int value;
    }
}
