// Stand-in for Unity's UnityEngine.Application: never a mobile platform; Quit sets Host.QuitRequested;
// OpenURL only records the address in Host.OpenedUrls; LoadLevel loads a scene as SceneManager does.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }
}
