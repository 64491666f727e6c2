// Stand-in for TextMesh Pro's TextMeshProUGUI (outside library; nothing is drawn): holds its text; SetText fills {0}..{2} with numbers.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string text_ = "";

        public string text { get { return text_; } set { text_ = value ?? ""; } }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(string sourceText, float arg0)
        {
            text = Fill(sourceText, arg0, 0f, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1)
        {
            text = Fill(sourceText, arg0, arg1, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1, float arg2)
        {
            text = Fill(sourceText, arg0, arg1, arg2);
        }

        // As TextMesh Pro: {n} writes argument n (whole numbers without decimals), {n:d} with d decimals.
        private static string Fill(string sourceText, float arg0, float arg1, float arg2)
        {
            float[] args = { arg0, arg1, arg2 };
            // Only {0} to {2} with at most one decimal digit are filled; any other brace text
            // stays as written.
            return Regex.Replace(sourceText ?? "", @"\{([0-2])(?::([0-9]))?\}", m =>
            {
                float v = args[m.Groups[1].Value[0] - '0'];
                if (m.Groups[2].Success)
                {
                    return v.ToString("F" + m.Groups[2].Value, CultureInfo.InvariantCulture);
                }
                return v == (float)System.Math.Truncate(v) && System.Math.Abs(v) < 1e15f
                    ? ((long)v).ToString(CultureInfo.InvariantCulture)
                    : v.ToString(CultureInfo.InvariantCulture);
            });
        }
    }
}
