/*
 * Master table of clothing rows, loaded through MasterTable; getClothingData looks up one row by
 * id, and clothings exposes the same list that param holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/ClothingTable",  fileName ="ClothingTable" )]
public class ClothingTable : MasterTable< ClothingTable >
{
    [ SerializeField ] public List<ClothingData> param = new List<ClothingData> ();
    
    public ClothingData getClothingData( int id )
    {
        // Returns the first match if ids repeat, and throws InvalidOperationException when no row
        // has the id.
        return param.First( n => n.id == id );
    }

    public List<ClothingData> clothings
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class ClothingData
{
    public int     id;
    public string  name;
    public string  detail;
    public float   boost_experience;
    public float   boost_assessment;
    public string  change_pre_training_text;
    public int     drop_type;
}
