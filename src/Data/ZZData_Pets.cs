/*
 * Pet row with fixed stats and fifty per-level attack columns, atk01 through atk50, which
 * GetAttack reads by level through reflection. EvolutionOption and EvolutionCost are plain holders
 * with no logic of their own.
 */
using System;

public class EvolutionOption
{
	public int level;
	public EvolutionCost cost;
	public int skillLevel;
}

public class EvolutionCost
{
	public string type;
	public int value;
}

[System.Serializable]
public class ZZData_Pets {

	public string name;
	public int iD;
	public string activeSkill;
	public string passiveSkill;
	public string color;
	public int rare;
	public float expRate;
	public int maxLV;
	public int evolution;

	/// <summary>
	/// Attack value for each level; GetAttack finds these by name, so the names must keep the
	/// two-digit form.
	/// </summary>
	public int atk01;
	public int atk02;
	public int atk03;
	public int atk04;
	public int atk05;
	public int atk06;
	public int atk07;
	public int atk08;
	public int atk09;
	public int atk10;
	public int atk11;
	public int atk12;
	public int atk13;
	public int atk14;
	public int atk15;
	public int atk16;
	public int atk17;
	public int atk18;
	public int atk19;
	public int atk20;
	public int atk21;
	public int atk22;
	public int atk23;
	public int atk24;
	public int atk25;
	public int atk26;
	public int atk27;
	public int atk28;
	public int atk29;
	public int atk30;
	public int atk31;
	public int atk32;
	public int atk33;
	public int atk34;
	public int atk35;
	public int atk36;
	public int atk37;
	public int atk38;
	public int atk39;
	public int atk40;
	public int atk41;
	public int atk42;
	public int atk43;
	public int atk44;
	public int atk45;
	public int atk46;
	public int atk47;
	public int atk48;
	public int atk49;
	public int atk50;

	/// <summary>
	/// Builds a two-digit field name, so level 7 reads atk07 and level 50 reads atk50. Levels
	/// outside 1 to 50 name no field, so GetField returns null and the call throws.
	/// </summary>
	public int GetAttack(int _level){

		string fieldName = "atk" + _level.ToString("00");

		Type myType = GetType();
		int value = (int)myType.GetField(fieldName).GetValue(this);
		return value;
	}
}
