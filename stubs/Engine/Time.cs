// Stand-in for Unity's Time (engine; not rebuilt): a fixed step of Host.DeltaTime per frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static long levelLoadFrame;

        public static int frameCount { get; internal set; }
        internal static double timeAsDouble => frameCount * (double)Host.DeltaTime;

        public static float time => (float)timeAsDouble;
        public static float deltaTime => Host.DeltaTime;
        public static float timeSinceLevelLoad => (float)((frameCount - levelLoadFrame) * (double)Host.DeltaTime);
    }
}
