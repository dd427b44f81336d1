/// <summary>
/// Quest row with up to three conditions, each stored as name, op and value text, plus one reward
/// given as type, name and an int value.
/// </summary>
[System.Serializable]
public class ZZData_Quest {

	public int questID;
	public string questCategory;
	public string questName;
	public string c01_name;
	public string c01_op;
	public string c01_value;
	public string c02_name;
	public string c02_op;
	public string c02_value;
	public string c03_name;
	public string c03_op;
	public string c03_value;
	public string rewardName;
	public string rwd01_type;
	public string rwd01_name;
	public int rwd01_value;
}
