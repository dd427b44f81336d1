/// <summary>
/// Plain serializable row giving a themes string and its unlockCount.
/// </summary>
[System.Serializable]
public class ZZData_Themes {

	public string themes;
	public int unlockCount;
}
