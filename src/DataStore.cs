/*
 * Plain record of one level's progress. ToString joins the fields with colons: level 3, unlocked,
 * completed, 2 stars gives 3:False:True:2.
 */
using UnityEngine;

public class DataStore
{
	public int levelNo;
	public bool isLevelLocked;
	public bool isLevelCompleted;
	public int star;

	public DataStore()
	{

	}

	public DataStore(int levelNo,bool isLevelLocked,bool isLevelCompleted,int star)
	{
		this.levelNo = levelNo;
		this.isLevelLocked = isLevelLocked;
		this.isLevelCompleted = isLevelCompleted;
		this.star = star;
	}

	public string ToString()
	{
		return levelNo + ":" + isLevelLocked + ":" + isLevelCompleted + ":" + star;
	}


}
