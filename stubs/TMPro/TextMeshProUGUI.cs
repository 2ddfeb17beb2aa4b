// Stand-in of TextMesh Pro's UI text: it holds text and colour; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic { public string text = ""; }
}
