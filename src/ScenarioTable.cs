/*
 * Master table of scenario headers; getScenarioData finds a row by its text_key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/ScenarioTable",  fileName ="ScenarioTable" )]
public class ScenarioTable : MasterTable< ScenarioTable >
{
    [ SerializeField ] public List<ScenarioData> param = new List<ScenarioData> ();

    public ScenarioData getScenarioData( string id )
    {
        // String equality here is ordinal and case-sensitive, and First throws
        // InvalidOperationException when no key matches.
        return param.First( n => n.text_key == id );
    }

    public List<ScenarioData> scenarios
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class ScenarioData
{
    public string text_key;
    public int    base_color_id;
    public int    title_type;
    public string senario_no_text;
    public string scenario_title;
}
