/// <summary>
/// Holds a character's name, description, attack and combo list, loaded by name from the characters
/// data table; ScoreAdjust is not loaded and stays 1.0 unless it is set.
/// </summary>
public class ZZDP_Character {

	private string name;
	private string description;
	private float attack = 1.0f;
	private float scoreAdjust = 1.0f;
	private System.Collections.Generic.List<Combo> comboList = new System.Collections.Generic.List<Combo> ();

	public ZZDP_Character (string _name) {
		Name = _name;

		// If no row has this name, Find returns null and the reads below throw
		// NullReferenceException. ComboList refers to the row's own list.
		ZZData_Characters charsData = ZZDataContainer_163.Instance.characters.Find (delegate(ZZData_Characters item) {
						return item.name == _name;
				});

		Description = charsData.description;
		Attack = charsData.attack;
		ComboList = charsData.comboList;
	}

	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public string Description {
		get {
			return description;
		}
		set {
			description = value;
		}
	}

	public float Attack {
		get {
			return attack;
		}
		set {
			attack = value;
		}
	}

	public float ScoreAdjust {
		get {
			return scoreAdjust;
		}
		set {
			scoreAdjust = value;
		}
	}

	public System.Collections.Generic.List<Combo> ComboList {
		get {
			return comboList;
		}
		set {
			comboList = value;
		}
	}
}
