// Stand-in for Firebase Analytics' FirebaseAnalytics (remote service; nothing is sent): each event is shown in the host's output.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Prints e.g. "analytics user_data level=3 rank=1".
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var line = "analytics " + name;
            foreach (var p in parameters ?? new Parameter[0])
            {
                line += " " + p;
            }
            Host.Output(line);
        }
    }
}
