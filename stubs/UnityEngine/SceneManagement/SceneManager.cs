// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager and Scene: the build list is registered
// by Host.AddScene; a load replaces the scene's objects (except DontDestroyOnLoad ones) at the end of the
// frame (LoadScene) or over the next few frames (LoadSceneAsync). See Host.Step.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_BuildIndex;
        readonly string m_Name;

        internal Scene(int buildIndex, string name)
        {
            m_BuildIndex = buildIndex;
            m_Name = name;
        }

        public string name
        {
            get { return m_Name ?? ""; }
        }

        public int buildIndex
        {
            get { return m_BuildIndex; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Host.s_ActiveScene, Host.SceneName(Host.s_ActiveScene));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestLoad(sceneBuildIndex, null);
        }

        public static void LoadScene(string sceneName)
        {
            Host.RequestLoad(Host.SceneIndex(sceneName), null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            return Host.RequestLoad(sceneBuildIndex, op) ? op : null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            return Host.RequestLoad(Host.SceneIndex(sceneName), op) ? op : null;
        }
    }
}
