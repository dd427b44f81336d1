/// <summary>
/// Plain serializable row giving a blitz monster's name, hpType, attack skill name and size.
/// </summary>
[System.Serializable]
public class ZZData_BlitzMonsterTable {

	public string name;
	public string hpType;
	public string attackSkillName;
	public int Size;
}
