// Stand-in for the Unity engine's UnityEngine.SceneManagement, written from this project's calls; not Unity's code.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public sealed class Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }

        public GameObject[] GetRootGameObjects() =>
            Engine.s_Objects.Where(go => go.transform.parent == null && go._Scene == this).ToArray();
    }

    public static class SceneManager
    {
        public static bool SetActiveScene(Scene scene)
        {
            Engine.s_Active = scene;
            // Always true here; Unity returns false when the scene is not loaded.
            return true;
        }

        public static Scene GetActiveScene() => Engine.s_Active;
    }
}
