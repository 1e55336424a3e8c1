// Stand-in for the Unity engine: the UI text and image, and scene loading.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        /// <summary>The alpha that the last CrossFadeAlpha fades to.</summary>
        public float alpha { get; private set; } = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load, at the end of the frame, destroys the scene's objects but the kept ones; the host builds the new scene.</summary>
    public static class SceneManager
    {
        static int active;
        static int? pending;

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        internal static void Reset(int buildIndex)
        {
            active = buildIndex;
            pending = null;
        }

        internal static void Apply()
        {
            if (pending == null) return;
            foreach (GameObject go in UnityEngine.Scene.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept && !go.prefab) UnityEngine.Scene.Remove(go);
            Reset(pending.Value);
        }
    }
}
