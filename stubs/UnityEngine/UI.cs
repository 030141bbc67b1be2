// A stand-in for the Unity engine, not the engine itself: its UI and scene loading, as far as the
// game's scripts use them.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        /// <summary>
        /// Host side: the example wires it to a script's public method.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}
