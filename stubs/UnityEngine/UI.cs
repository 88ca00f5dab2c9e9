// A plain stand-in for Unity's UI image and TextMeshPro's text: they hold what is set and draw nothing.
namespace UnityEngine.UI
{
    public class Image : Component { public Sprite sprite; }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
