/*
 * Master table of item rows, loaded through MasterTable; getItemData finds a row by id, and items
 * exposes the same list that param holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/ItemTable",  fileName ="ItemTable" )]
public class ItemTable : MasterTable< ItemTable >
{
    [ SerializeField ] public List<ItemData> param = new List<ItemData> ();
    
    public ItemData getItemData( int id )
    {
        // Throws InvalidOperationException when no row has the id.
        return param.First( n => n.id == id );
    }

    public List<ItemData> items
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class ItemData
{
    public int    id;
    public string name;
    public string detail;
    public int    is_droppable;
}
