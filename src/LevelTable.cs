/*
 * Maps accumulated experience to level rows. The reachable level is capped by the current avatar's
 * value in UserDataManager game data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/LevelTable",  fileName ="LevelTable" )]
public class LevelTable : MasterTable< LevelTable >
{
    [ SerializeField ] public List<LevelData> param = new List<LevelData> ();

    public LevelData getLevelData( int exp )
    {
        // After sorting by level, this takes the last row whose exp threshold has been reached; if
        // exp is below every threshold, it falls back to the last row in stored order.
        var result = param.OrderBy( n => n.level ).LastOrDefault( n => exp >= n.exp ) ??
                     levels.LastOrDefault();
        var culievelLv = Singleton<UserDataManager>.instance.gameData.avatarList[Singleton<UserDataManager>.instance.gameData.avaterId];
        // The cap is 9 plus the avatar value, but never above 99; an avatar value of 3 gives a cap
        // of 12.
        var maxLevel = Mathf.Min(9 + culievelLv, 99);
        
        if( result.level > maxLevel) {
            // First throws if no row has exactly the capped level.
            result = param.First( n => n.level == maxLevel );
        }
		return result;
    }
    
    public LevelData getNextLevelData( int exp )
    {
        var currentLevelData =
            param.OrderBy( n => n.level ).LastOrDefault( n => exp >= n.exp ) ??
            levels.LastOrDefault();

        var culievelLv = Singleton<UserDataManager>.instance.gameData.avatarList[Singleton<UserDataManager>.instance.gameData.avaterId];
        var maxLevel = Mathf.Min(9 + culievelLv, 99);

        // At or above the cap there is no next level, so the current row is returned; the same
        // happens when no row holds level + 1.
        if (currentLevelData.level >= maxLevel) return currentLevelData;

        return param.OrderBy (n => n.level).FirstOrDefault (n => n.level == currentLevelData.level + 1) 
            ?? currentLevelData;
    }

    public List<LevelData> levels
    {
        get { return param;  }
    }
}
[System.Serializable]
public class LevelData
{
    public int     level;
    public int     exp;
    public int     act;
}
