// Stand-in for the IGAWorks analytics plug-in: each event is logged, not sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin()
        {
            Debug.Log("analytics: init");
        }

        public static class Common
        {
            public static void startApplication()
            {
                Debug.Log("analytics: start application");
            }

            public static void startSession()
            {
                Debug.Log("analytics: start session");
            }
        }

        public static class Adbrix
        {
            public static void firstTimeExperience(string name)
            {
                Debug.Log("analytics: firstTimeExperience " + name);
            }

            public static void retention(string name)
            {
                Debug.Log("analytics: retention " + name);
            }
        }
    }
}
