// Stand-in for Unity's UnityEngine.SceneManagement namespace, which Game.cs imports and does not
// otherwise use: the scene is built by the host.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
