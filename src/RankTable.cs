/*
 * Maps accumulated experience to rank rows and their successors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/RankTable",  fileName ="RankTable" )]
public class RankTable : MasterTable< RankTable >
{
    [ SerializeField ] public List<RankData> param = new List<RankData> ();

    public RankData getRankData( int exp )
    {
        // After sorting by rank, this takes the last row whose exp threshold has been reached.
        // With thresholds rank 1 at 0 and rank 2 at 100, exp 150 gives rank 2; if exp is below
        // every threshold, the last stored row is returned.
        return param.OrderBy( n => n.rank ).LastOrDefault( n => exp >= n.exp  ) 
            ?? param.LastOrDefault();
    }
    
    public RankData getNextRankData( int exp )
    {
        var currentRankData =
            param.OrderBy( n => n.rank ).LastOrDefault( n => exp >= n.exp ) ??
            param.LastOrDefault();
        
        // Returns the row with rank + 1, or the current row when no such row exists.
        return param.OrderBy (n => n.rank).FirstOrDefault (n => n.rank == currentRankData.rank + 1) 
               ?? currentRankData;
    }

    public List<RankData> ranks
    {
        get { return param;  }
    }
}
[System.Serializable]
public class RankData
{
    public int     rank;
    public int     exp;
}
