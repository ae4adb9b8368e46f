// Stand-in for Unity's SceneManager and the Input System, Unity UI and TextMeshPro packages; not Unity's code.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// With no parent this reorders nothing and needs one, unlike Unity, which also reorders root
    /// objects among the scene's top-level objects.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly InputActionPhase phase;
            readonly object value;

            internal CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }

            public bool started => phase == InputActionPhase.Started;
            public bool canceled => phase == InputActionPhase.Canceled;
            /// <summary>
            /// A value of another type gives default here, unlike the Input System, which throws
            /// when the requested type does not match the control.
            /// </summary>
            public T ReadValue<T>() where T : struct => value is T read ? read : default;
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule { }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This Button has no members, unlike Unity UI's, which has an onClick event.
    /// </summary>
    public class Button { }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value { get; set; }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<OptionData> added) => options.AddRange(added);
    }

    public static class TMPro_ExtensionMethods
    {
        public static string ArrayToString(this char[] chars) => new string(chars);
    }
}
