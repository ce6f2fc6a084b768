// Stand-in for the game engine's UI components (UnityEngine.UI): a text label and a button, as far as
// the scripts use them. Not the engine maker's code.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
