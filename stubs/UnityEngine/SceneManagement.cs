// Stand-in for Unity's UnityEngine.SceneManagement and UnityEngine.Assertions (the engine is not here): the game imports these namespaces; there is one scene, and Assert logs failures.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name
        {
            get { return "Main"; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Always runs; Unity's drops these calls without UNITY_ASSERTIONS.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed. " + (message ?? ""));
            }
        }
    }
}
