/// <summary>
/// Plain serializable row pairing a pet level with its exp value.
/// </summary>
[System.Serializable]
public class ZZData_PetExp {

	public int level;
	public int exp;
}
