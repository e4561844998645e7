/*
 * For each level, fills three slots of opponentsFinishedTime with the finishedTime of replays
 * named Level_<level>_<1..3>. It then ranks those three opponents slowest first into
 * opponentsOrder and logs the result as a nested brace list. This runs once from Start. Levels are
 * counted as Length / 3, so slots past the last whole multiple of three are not processed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class OpponentsFinishedTime : MonoBehaviour {

    public float[] opponentsFinishedTime;
    [HideInInspector]
    public int[] opponentsOrder;
    string str;
    float[] levelWiseOFT;

    // Use this for initialization
    void Start ()
    {
        levelWiseOFT = new float[3];
        opponentsOrder = new int[opponentsFinishedTime.Length];
        OpponentFinishedTime(); 
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    
    void OpponentFinishedTime()
    {
        string oppName;
        int noOfOpponent = 3;
        int index = 0;

        for(int levelNo = 1; levelNo <= (opponentsFinishedTime.Length / noOfOpponent); levelNo ++)
        {
            str = "";
            for (int o = 1; o <= noOfOpponent; o ++)
            {
                index = ((levelNo - 1) * noOfOpponent) + (o - 1);
                oppName = "Level_" + levelNo + "_" + o;
                GhostTool.instance.loadReplay(oppName);                
                GhostReplayContainer t = GhostReplayHandler.recordedObjects.Where(p => p.name == oppName).FirstOrDefault();
                // When no replay matches, the slot keeps its Inspector value and is still used in
                // the ranking below.
                if (t != null)
                {
                    str += "\t" + t.finishedTime; 
                    opponentsFinishedTime[index] = t.finishedTime;
                }
                else
                    print("Not Found " + oppName);
            }
            Debug.Log("Level " + levelNo + " :- " + str);
            Debug.Log("*********Level " + levelNo + " Order **************");

            for (int i = 1; i <= noOfOpponent; i ++)
            {
                index = ((levelNo - 1) * noOfOpponent) + (i - 1);
                levelWiseOFT[i-1] = opponentsFinishedTime[index];
            }              
            var sortedPairs = levelWiseOFT.Select((time, indx) => new KeyValuePair<float, int>(time, indx))
                                    .OrderBy(pair => pair.Key).ToList();
            var sortedvalues = sortedPairs.Select(pair => pair.Key).ToArray();

            // Times {12, 10, 15} sort ascending to indices 1, 0, 2, reverse to 2, 0, 1, and are
            // stored 1-based as 3, 1, 2. OrderBy is stable, so ties keep input order before the
            // reversal: {10, 10, 12} gives 3, 2, 1.
            var slowestFirst = sortedPairs.Select(pair => pair.Value).Reverse().ToArray();
            str = "";
            int n = ((levelNo - 1) * noOfOpponent);
            foreach (var k in slowestFirst)
            {
                str += "\t" + (k + 1);
                opponentsOrder[n] = k + 1;
                n++;
            }
            Debug.Log(str);
           
        }

        str = "";
        str += "{";

        // Opens a brace at every third entry and closes it after the third, with commas between
        // groups, e.g. {{3,1,2},{1,3,2}};
        for (int j= 0; j < opponentsOrder.Length; j++)
        {
            if ((j % noOfOpponent) == 0)
                str += "{";
            str += opponentsOrder[j];
            if ((j % noOfOpponent) == (noOfOpponent - 1))
                str += (j < opponentsOrder.Length -1) ? "}," : "}";
            else
                str += ",";
        }
        str += "};";
        print("Output =" + str);
    }



  
}
