// Stand-in for TextMeshPro (TMPro): a text with its colour and drawing order.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }
}
