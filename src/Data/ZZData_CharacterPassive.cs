/// <summary>
/// Plain serializable passive skill row with a skill value, two options, a trigger type and value,
/// and a duration type and value.
/// </summary>
[System.Serializable]
public class ZZData_CharacterPassive {

	public int skillID;
	public string skillName;
	public string skillType;
	public float skillValue;
	public string option1;
	public string option2;
	public string triggerType;
	public float triggerValue;
	public string durationType;
	public float durationValue;

}
