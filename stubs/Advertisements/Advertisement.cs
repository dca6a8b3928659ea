// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service that is not rebuilt
// here. Once initialized it has a test ad ready; Show plays it for a few seconds of real time and
// then reports how the viewer ended it: watched to the end, unless the host sets NextResult.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>How the viewer ends the ads from now on: the host (the start or a test) says.</summary>
        public static ShowResult NextResult = ShowResult.Finished;
        public static bool isShowing { get; private set; }
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized && !isShowing;
        }

        public static void Show(ShowOptions options)
        {
            isShowing = true;
            new GameObject("Ad").AddComponent<Player>().options = options;
        }

        private class Player : MonoBehaviour
        {
            public ShowOptions options;
            private float seconds;

            void Update()
            {
                seconds += Time.unscaledDeltaTime;
                if (seconds >= 5)
                {
                    isShowing = false;
                    Destroy(gameObject);
                    options.resultCallback?.Invoke(NextResult);
                }
            }
        }
    }
}
