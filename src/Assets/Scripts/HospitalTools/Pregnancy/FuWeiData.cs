/*
 * Table of lower and upper bounds kept as "min~max" strings, keyed by a month string.
 */
using System;
using UnityEngine;

public class FuWeiData : MonoBehaviour {

	public static string[,] fuWeiData = {
		{"5" , "76~89"},
		{"6" , "80~91"},
		{"7" , "82~94"},
		{"8" , "84~95"},
		{"9" , "86~98"},
		{"10" , "89~100"}
	};

	/// <summary>
	/// For example, yue "7" with max true finds "82~94" and returns 94; a month not in the table
	/// returns 0.
	/// </summary>
	public float getManAndMinRenShen (string yue,bool max = false){
		for (int i = 0;i < 6; i++) {
			if(yue.Equals(fuWeiData[i,0])){
				string mStr = fuWeiData [i, 1];
				string[] mArray = mStr.Split ('~');
				if (! max) {
					return float.Parse (mArray [0]);
				} else {
					return float.Parse (mArray [1]);
				}
			}
		}
		return 0;
	}


}
