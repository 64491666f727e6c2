// Stand-in for Firebase Analytics' Parameter (remote service; nothing is sent): a named value of an event.
using System.Globalization;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string name_;
        private readonly long value_;

        public Parameter(string parameterName, long parameterValue)
        {
            name_ = parameterName;
            value_ = parameterValue;
        }

        public override string ToString()
        {
            return name_ + "=" + value_.ToString(CultureInfo.InvariantCulture);
        }
    }
}
