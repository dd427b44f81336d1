/// <summary>
/// Reward row holding an ID, a name, a score total and two reward slots whose values are kept as
/// strings.
/// </summary>
[System.Serializable]
public class ZZData_Reward {

	public int rewardID;
	public string rewardName;
	public int totalScore;
	public string rwd01_type;
	public string rwd01_name;
	public string rwd01_value;
	public string rwd02_type;
	public string rwd02_name;
	public string rwd02_value;	
}
