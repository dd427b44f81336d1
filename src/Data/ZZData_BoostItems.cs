/// <summary>
/// Plain serializable boost item row whose cost is kept as text.
/// </summary>
[System.Serializable]
public class ZZData_BoostItems {

	public string name;
	public string skill;
	public string cost;
}
