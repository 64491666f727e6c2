// Stand-in for Unity's Screen (engine; not rebuilt): a fixed portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 750;
        public static int height => 1334;
    }
}
