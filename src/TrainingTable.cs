/*
 * Master table of training rows, loaded through MasterTable; getTrainingData finds a row by id,
 * and Trainings exposes the same list that param holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu( menuName = "Master/TrainingTable",  fileName ="TrainingTable" )]
public class TrainingTable : MasterTable< TrainingTable >
{
    [ SerializeField ] public List<TrainingData> param = new List<TrainingData> ();
    
    public TrainingData getTrainingData( int id )
    {
        // Returns the first match if ids repeat, and throws InvalidOperationException when no row
        // has the id.
        return param.First( n => n.id == id );
    }

    public List<TrainingData> Trainings
    {
        get { return param;  }
    }
}
[ System.Serializable ]
public class TrainingData
{
    public int     id;
    public string  name;
    public int     exp;
    public int     just_exp;
    public int     total_exp;
    public int     act_cost;
    public int 	   day_cost;
    public int     ball_num;
    public int	   time;
    public int     unlock_level;
    public string  overide_pre_training_text;
}
