// Stand-in for the Unity engine API (UnityEngine.SceneManagement, imported but unused): plain C#, no renderer, physics or window system.
namespace UnityEngine.SceneManagement
{
    /// <summary>Keeps the namespace present; it holds no SceneManager.</summary>
    internal static class Placeholder { }
}
