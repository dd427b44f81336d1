/// <summary>
/// Plain serializable shop row giving an item's type, name, cost type and integer cost.
/// </summary>
[System.Serializable]
public class ZZData_ShopItem {

	public string type;
	public string name;
	public string costType;
	public int cost;
}
