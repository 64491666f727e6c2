/*
 * Master table of text lines; getTextDataList gathers every line that shares one text key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/TextTable",  fileName ="TextTable" )]
public class TextTable : MasterTable< TextTable >
{
    [ SerializeField ] public List<TextData> param = new List<TextData> ();

    public List<TextData> getTextDataList( string textKey )
    {
        // Lines come back in stored order as a new list, empty when no key matches; they are not
        // sorted by text_no here.
        return param.Where( n => n.text_key == textKey ).ToList();
    }

    public List<TextData> texts
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class TextData
{
    public string text_key;
    public int    text_no;
    public string text;
    public int    baloon_type;
    public int    se_id;
    public int    is_fadeout;
}
