// Stand-in for Unity's UI, event system, scenes and events (UnityEngine.UI, .EventSystems,
// .SceneManagement, .Events): not Unity itself, only the members that src/ uses. Nothing is drawn,
// and a scene load only makes the named scene the active one: scenes are not built here.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        string Value = string.Empty;

        public string text { get { return Value; } set { Value = value ?? string.Empty; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        string Value = string.Empty;

        public string text { get { return Value; } set { Value = value ?? string.Empty; } }
        public void ActivateInputField() { }
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
    }

    public class ScrollRect : Behaviour
    {
        public float scrollSensitivity = 1;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public RaycastResult pointerPressRaycast;
    }

    public class EventSystem : Behaviour
    {
        public void UpdateModules() { }
    }

    /// <summary>host: the event system calls these on the window under the pointer.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; set; }
    }

    public static class SceneManager
    {
        internal static Scene Active = new Scene { name = "" };

        public static Scene GetActiveScene() { return Active; }
        public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
        public static bool SetActiveScene(Scene scene) { Active = scene; return true; }

        /// <summary>Scenes are not built here: the named one only becomes the active one.</summary>
        public static void LoadScene(string sceneName) { Active = new Scene { name = sceneName }; }
    }
}

namespace UnityEngine.Events
{
}
