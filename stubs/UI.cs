// Stand-in for the game engine's UI and text components, with only the members that src/ calls.
// It is not the engine; see README.md.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
