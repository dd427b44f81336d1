/// <summary>
/// Plain serializable theme row with a name and a stages string.
/// </summary>
[System.Serializable]
public class ZZData_Theme {

	public string name;

	public string stages;
}
