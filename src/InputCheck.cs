/*
 * Strips newline and tab characters from the attached InputField when Check is called. If nothing
 * is left, it restores the text captured at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputCheck : MonoBehaviour
{
    private string defaultText;
    private string[] delWord = new string[] { "\n", "\t" };

    private void Start()
    {
        defaultText = GetComponent<InputField>().text;
    }

    public void Check()
    {
        foreach (string str in delWord)
        {
            GetComponent<InputField>().text = GetComponent<InputField>().text.Replace(str, string.Empty);
        }
        // Input made only of removed characters, such as a single tab, ends up empty and falls
        // back to defaultText.
        if (GetComponent<InputField>().text.Length == 0)
        {
            GetComponent<InputField>().text = defaultText;
        }
    }
}
