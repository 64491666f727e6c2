/*
 * Master table of boss rows, loaded as a ScriptableObject through MasterTable; getBossData returns
 * the first row whose id matches, and bosses exposes the same list that param holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/BossTable",  fileName ="BossTable" )]
public class BossTable : MasterTable< BossTable >
{
    [ SerializeField ] public List<BossData> param = new List<BossData> ();
    
    public BossData getBossData( int id )
    {
        // First throws InvalidOperationException when no row has the id, so callers must pass an
        // id that exists.
        return param.First( n => n.id == id );
    }

    public List<BossData> bosses
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class BossData
{
    public int id;
    public int type;
    public string name;
    public int coax;
    public int hide;
    public int apologize;
    public int level;
    public int next_id;
    public int assessment_days;
}
