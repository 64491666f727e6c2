/*
 * Picks a result id by weighted random choice, with the weights built from the counts in the game
 * data's item list. DebugLottery runs the same draw on a list the caller supplies.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioLotteryController : MonoBehaviour
{
    [System.Serializable]
    public class ValueData
    {
        public int id;
        public int weight;
    }

    ValueData initData;
    ValueData plusData;
    ValueData itemNumData;

    List<int>  weightList_ = new List<int>();
    List<ValueData> dataList_ = new List<ValueData>();

    /// <summary>
    /// With itemList [1,0,2,0], the sum is 3, which gives id 0 a weight of 29. Ids 1 to 4 get 5, 0,
    /// 10 and 0, and ids 11 to 14 get 3, 0, 6 and 0, for a total of 53. Each count is capped at 9
    /// before scaling, but the id 0 bonus uses the uncapped sum of every entry. itemList needs at
    /// least four entries.
    /// </summary>
    public int Lottery()
    {
        GameData gData = Singleton<UserDataManager>.instance.gameData;

        int sumWeight = 0;
        foreach( int item in gData.itemList )
        {
            sumWeight += item;
        }

        dataList_ = new List<ValueData>();
        dataList_.Add(new ValueData() {id = 0 , weight = 20 + sumWeight*3 });
        dataList_.Add(new ValueData() {id = 1 , weight = 5*Mathf.Min(gData.itemList[0],9) });
        dataList_.Add(new ValueData() {id = 2 , weight = 5*Mathf.Min(gData.itemList[1],9) });
        dataList_.Add(new ValueData() {id = 3 , weight = 5*Mathf.Min(gData.itemList[2],9) });
        dataList_.Add(new ValueData() {id = 4 , weight = 5*Mathf.Min(gData.itemList[3],9) });
        dataList_.Add(new ValueData() {id = 11 , weight = 3*Mathf.Min(gData.itemList[0],9) });
        dataList_.Add(new ValueData() {id = 12 , weight = 3*Mathf.Min(gData.itemList[1],9) });
        dataList_.Add(new ValueData() {id = 13 , weight = 3*Mathf.Min(gData.itemList[2],9) });
        dataList_.Add(new ValueData() {id = 14 , weight = 3*Mathf.Min(gData.itemList[3],9) });

        int wight = 0;
        foreach( ValueData data in dataList_)
        {
            wight += data.weight;
        }

        // For each entry, draws r in [0, remaining total) and takes that entry if r is below its
        // weight, otherwise removes its weight from the total. This gives each id a chance of
        // weight over total, for example 29/53 for id 0 above, and zero-weight entries are never
        // chosen.
        foreach( ValueData data in dataList_)
        {
            if( data.weight > Random.Range( 0 , wight ) )
            {
                return (data.id);
            }

            wight -= data.weight;
        }
        
        // ここまで到達することはない。または0を返す
        return 0;
    }

    /// <summary>
    /// Same draw as the second half of Lottery. A list whose weights sum to 0 picks nothing and
    /// returns 0.
    /// </summary>
    public int DebugLottery( List<ValueData> dataList_ )
    {
        int sumWeight = 0;
        foreach( ValueData data in dataList_)
        {
            sumWeight += data.weight;
        }

        foreach( ValueData data in dataList_)
        {
            if( data.weight > Random.Range( 0 , sumWeight ) )
            {
                return (data.id);
            }

            sumWeight -= data.weight;
        }
        
        // ここまで到達することはない。または0を返す
        return 0;
    }

}
