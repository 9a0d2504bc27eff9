/*
 * Maps an integer difficulty to the name of one of five AI behaviour text assets. Values below 1
 * give easy and values above 5 give extreme. Values from 1 to 5 run from passive up to extreme;
 * for example, 3 returns medium.name.
 */
using UnityEngine;

public class OpponentDifficulty : ScriptableObject
{
	public TextAsset passive;
	public TextAsset easy;
	public TextAsset medium;
	public TextAsset hard;
	public TextAsset extreme;
	
	public string GetDifficultyName(int value)
	{
		if(value < 1){
			return easy.name;
		}else if(value > 5){
			return extreme.name;
		}else{
			switch (value){
			case 1:
				return passive.name;
			case 2:
				return easy.name;
			case 3:
				return medium.name;
			case 4:
				return hard.name;
			case 5:
				return extreme.name;
			}
		}
		
		return medium.name;
	}
}
