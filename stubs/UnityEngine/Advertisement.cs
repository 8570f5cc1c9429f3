// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ad network is reached; an ad
// is always ready, and showing one records it and prints it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int ShownCount { get; private set; }

        public static bool IsReady()
        {
            return true;
        }

        public static void Show()
        {
            ShownCount++;
            Engine.Out.WriteLine("[ad] shown");
        }
    }
}
