// Stand-in for TextMesh Pro's text component: it keeps its text; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
