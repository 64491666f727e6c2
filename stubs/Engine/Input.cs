// Stand-in for Unity's Input (engine; not rebuilt): the mouse, fed by Host.SetMouse.
namespace UnityEngine
{
    public static class Input
    {
        private static bool pressed, pendingDown, pendingUp, down, up;
        private static Vector3 position;

        public static Vector3 mousePosition => position;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && (pressed || down);

        internal static void Set(bool press, Vector3 pos)
        {
            position = pos;
            if (press && !pressed) pendingDown = true;
            if (!press && pressed) pendingUp = true;
            pressed = press;
        }

        // A press and a release between two frames still give one frame of each.
        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = pendingUp = false;
        }

        internal static void Reset()
        {
            pressed = pendingDown = pendingUp = down = up = false;
            position = Vector3.zero;
        }
    }
}
