/// <summary>
/// Plain serializable row pairing a player level with its nextExp value.
/// </summary>
[System.Serializable]
public class ZZData_PlayerExp {

	public int level;
	public int nextExp;
}
