/*
 * Ranking-tier row with five reward slots stored as name, type and value columns. GetRewardData
 * repackages one slot as a ZZData_Reward.
 */
using System;

[System.Serializable]
public class ZZData_TierRankingReward {

	public int tierID;
	public string tierType;
	public int rewardID;
	public string rank_type;
	public int rank_value;
	public string reward1_name;
	public string reward1_type;
	public int reward1_value;
	public string reward2_name;
	public string reward2_type;
	public int reward2_value;
	public string reward3_name;
	public string reward3_type;
	public int reward3_value;
	public string reward4_name;
	public string reward4_type;
	public int reward4_value;
	public string reward5_name;
	public string reward5_type;
	public int reward5_value;
	
	/// <summary>
	/// Reads reward{_index}_name, _type and _value by reflection, so _index 2 reads the reward2
	/// fields. The slot always lands in rwd01, with the int value turned into text. Indices outside
	/// 1 to 5 name no field and throw.
	/// </summary>
	public ZZData_Reward GetRewardData(int _index){
		
		// Only the rwd01 fields are filled; the ID, name, score and second slot keep their
		// defaults.
		ZZData_Reward rwdData = new ZZData_Reward();
		
		string fieldName = "reward" + _index.ToString() + "_name";
		
		Type myType = GetType();
		string value = (string)myType.GetField(fieldName).GetValue(this);
		rwdData.rwd01_name = value;
		
		fieldName = "reward" + _index.ToString() + "_type";
		value = (string)myType.GetField(fieldName).GetValue(this);
		rwdData.rwd01_type = value;
		
		fieldName = "reward" + _index.ToString() + "_value";
		int intValue = (int)myType.GetField(fieldName).GetValue(this);
		rwdData.rwd01_value = intValue.ToString();

		return rwdData;
	}
}
