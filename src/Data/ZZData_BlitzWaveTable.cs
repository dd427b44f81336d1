/// <summary>
/// Plain serializable row describing one blitz wave entry: name, color, HP, item, size, exp and
/// gold.
/// </summary>
[System.Serializable]
public class ZZData_BlitzWaveTable {

	public int wave;
	public string name;
	public string color;
	public int hp;
	public string item;
	public int size;
	public int exp;
	public int gold;
}
