/*
 * Master table of movement steps keyed by training_id; getTextData gathers every step of one
 * training.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/MoveTable",  fileName ="MoveTable" )]
public class MoveTable : MasterTable< MoveTable >
{
    [ SerializeField ] public List<MoveData> param = new List<MoveData> ();

    public List<MoveData> getTextData( int id )
    {
        // Returns a new list in stored order, or an empty list when no row has the id; rows are
        // not sorted by move_no.
        return param.Where( n => n.training_id == id).ToList();
    }

    public List<MoveData> moves
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class MoveData
{
    public int training_id;
    public int move_no;
    public float pos_x;
    public float pos_y;
    public float speed;
    public float wait;
    public float move_weight;
    public int  next_move_no;
}
