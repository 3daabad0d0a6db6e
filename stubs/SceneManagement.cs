// Stand-in for the Unity engine's scene management, which can't run here. The game's scripts import
// the namespace and call none of it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
