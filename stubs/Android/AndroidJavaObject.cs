// Stand-in for Unity's AndroidJavaObject (an Android device; no Java runs): construction and each call are shown in the host's output.
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        // Prints e.g. "Android new ClientPlugin".
        public AndroidJavaObject(string className, params object[] args)
        {
            Host.Output("Android new " + ShortName(className) + (args != null && args.Length > 0 ? "(" + Args(args) + ")" : ""));
        }

        protected AndroidJavaObject()
        {
        }

        // Prints e.g. "Android call SetLocalNotification(0, "text", "title", 3600)".
        public void Call(string methodName, params object[] args)
        {
            Host.Output("Android call " + methodName + "(" + Args(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Host.Output("Android call " + methodName + "(" + Args(args) + ")");
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Host.Output("Android get " + fieldName);
            return default(T);
        }

        public void Dispose()
        {
        }

        internal static string ShortName(string className)
        {
            return className.Substring(className.LastIndexOf('.') + 1);
        }

        private static string Args(object[] args)
        {
            return string.Join(", ", (args ?? new object[0]).Select(a =>
                a == null ? "null" :
                a is string ? "\"" + a + "\"" :
                a is System.IFormattable ? ((System.IFormattable)a).ToString(null, CultureInfo.InvariantCulture) :
                a.ToString()));
        }
    }
}
