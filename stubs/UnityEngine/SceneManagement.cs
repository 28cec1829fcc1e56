// Stand-in for Unity's engine: the UnityEngine.SceneManagement namespace (only imported by the game, no member used).
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementNamespace
    {
    }
}
