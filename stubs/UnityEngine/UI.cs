// Stand-in for the engine's UI Text component (namespace UnityEngine.UI): keeps its text, draws nothing.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
