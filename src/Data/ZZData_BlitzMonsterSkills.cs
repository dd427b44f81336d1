/// <summary>
/// One monster skill row. The attackType text maps to the BlitzEnemyAttackType enum, and each
/// option value is stored as a key:value string.
/// </summary>
[System.Serializable]
public class ZZData_BlitzMonsterSkills {

	public string name;
	public string attackType;
	public float attackTime;
	public string optionValue1;
	public string optionValue2;

	public BlitzEnemyAttackType skill {
		get {
			// Enum.Parse is case-sensitive here and throws when attackType names no enum member.
			return (BlitzEnemyAttackType)System.Enum.Parse (typeof(BlitzEnemyAttackType),attackType);
		}
	}

	public string option1 {
		get {

			if(string.IsNullOrEmpty(optionValue1)) return null;

			// Returns the text after the first colon, so "key:3" gives "3"; text without a colon
			// throws on temp[1].
			string[] temp = optionValue1.Split(':');

			return temp[1];
		}

	}

	public string option2 {
		get {

			// Same parsing as option1, applied to optionValue2.
			if(string.IsNullOrEmpty(optionValue2)) return null;
			
			string[] temp = optionValue2.Split(':');
			
			return temp[1];
		}
	}

}
