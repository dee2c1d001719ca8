// Plain stand-in of the Bmob cloud, not its SDK: it keeps in memory each score that it receives, for the host to read, and logs it.
using System.Collections.Generic;
using UnityEngine;

public static class BmobCloud {
	public static List<int> aScores=new List<int>();
	public static void SaveScore(int iScore){
		aScores.Add(iScore);
		Debug.Log("Bmob: score "+iScore+" saved");
	}
}
