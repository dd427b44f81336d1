/*
 * Loads one passive skill row by ID and applies its effect to the shared ZZDP_Game or to the
 * equipped pets. UseSkill checks the trigger through CheckConditions, refuses while the skill is
 * already on, applies the effect and starts Counter from DurationValue. DecrementCounter counts
 * down only for calls whose type matches DurationType, and it calls DisableSkill at zero to undo
 * the additive effects. A Counter of -1 means no countdown is running.
 */
using System;
using UnityEngine;

public class ZZDP_CharacterPassive {

	private int skillID;
	private string skillName;
	private string skillType;
	private float skillValue;
	private string option1;
	private string option2;
	private string triggerType;
	private float triggerValue;
	private string durationType;
	private float durationValue;

	private float counter = -1f;
	private bool isSkillOn = false;

	public ZZDP_CharacterPassive (int _index) {

		// Find returns null when no row has this skillID, and the field reads below then throw
		// NullReferenceException.
		ZZData_CharacterPassive data = ZZDataContainer_163.Instance.characterpassive.Find (delegate(ZZData_CharacterPassive item) {
			return item.skillID == _index;
		});

		SkillID = data.skillID;
		SkillName = data.skillName;
		SkillType = data.skillType;
		SkillValue = data.skillValue;
		Option1 = data.option1;
		Option2 = data.option2;
		TriggerType = data.triggerType;
		TriggerValue = data.triggerValue;
		DurationType = data.durationType;
		DurationValue = data.durationValue;
	}

	public int SkillID {
		get {
			return skillID;
		}
		set {
			skillID = value;
		}
	}

	public string SkillName {
		get {
			return skillName;
		}
		set {
			skillName = value;
		}
	}

	public string SkillType {
		get {
			return skillType;
		}
		set {
			skillType = value;
		}
	}

	public float SkillValue {
		get {
			return skillValue;
		}
		set {
			skillValue = value;
		}
	}

	public string Option1 {
		get {
			return option1;
		}
		set {
			option1 = value;
		}
	}

	public string Option2 {
		get {
			return option2;
		}
		set {
			option2 = value;
		}
	}

	public string TriggerType {
		get {
			return triggerType;
		}
		set {
			triggerType = value;
		}
	}

	public float TriggerValue {
		get {
			return triggerValue;
		}
		set {
			triggerValue = value;
		}
	}

	public string DurationType {
		get {
			return durationType;
		}
		set {
			durationType = value;
		}
	}

	public float DurationValue {
		get {
			return durationValue;
		}
		set {
			durationValue = value;
		}
	}

	public float Counter {
		get {
			return counter;
		}
		set {
			counter = value;
		}
	}

	public bool IsSkillOn {
		get {
			return isSkillOn;
		}
		set {
			isSkillOn = value;
		}
	}

	private bool CheckConditions() {
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		// The fever, start, end and enemySize triggers pass unconditionally, so their timing rests
		// on when UseSkill is called. A combo trigger needs CurrentCombo to equal the truncated
		// TriggerValue, and any trigger not listed fails.
		switch (TriggerType) {

		case "fever":
			return true;

		case "start":
			return true;
			
		case "end":
			return true;

		case "enemySize":
			return true;

		case "combo":
			if(game.GetCurrentStage().CurrentCombo == (int)triggerValue) {
				return true;
			}
			break;

		case "match":
			// A match value of 2 needs the last two tile types to be equal, and 3 needs the last
			// three to be equal; any other value fails.
			if(TriggerValue == 2 && game.GetCurrentStage().Tiles.CurrentType == game.GetCurrentStage().Tiles.PreviousType) {
				return true;
			}
			
			if(TriggerValue == 3 && game.GetCurrentStage().Tiles.CurrentType == game.GetCurrentStage().Tiles.PreviousType && game.GetCurrentStage().Tiles.PreviousType == game.GetCurrentStage().Tiles.PrePreviousType) {
				return true;
			}

			break;

		default:
			break;
		}

		return false;
	}

	public bool UseSkill() {

		if (! CheckConditions ()) {
			return false;
		}

		// Refusing while on stops an additive effect from being applied twice and then undone only
		// once by DisableSkill.
		if (IsSkillOn) {
			return false;
		}

		IsSkillOn = true;
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		if (string.Equals (SkillType, "extraAttack")) {
			// extraAttack sets the modifier rather than adding to it, and it switches itself off
			// at once so it can fire again. ZZDP_BlitzStage.ProcessEnemyAutoAttack brings a value
			// above 1 back to 1 after one attack.
			game.ExtraAttackModifier = SkillValue;
			InitCounter ();
			IsSkillOn = false;
			return true;
		}

		if (string.Equals (SkillType, "attackUp")) {
			foreach (ZZDP_Pet item in game.Player.EquipPets) {
				// Option1 selects the pets: All matches every pet, and any other text must equal
				// the pet's Color name.
				if (Option1.Equals("All") || Option1.Equals(item.Color.ToString())) {
					item.AttackModifier += SkillValue;
				}
			}
			
			InitCounter ();
			return true;
		}

		if (string.Equals (SkillType, "timeUp")) {
			// DisableSkill has no timeUp branch, so the added time stays after the skill ends.
			game.TimeRemaining += SkillValue;
			game.TimeBonus += SkillValue;
			InitCounter ();
			return true;
		}

		if (string.Equals (SkillType, "scoreUp")) {
			game.BonusScoreModifier += SkillValue;
			InitCounter ();
			return true;
		}

		if (string.Equals (SkillType, "feverCombo")) {
			// The value is truncated to int here and in DisableSkill, so both sides change the
			// modifier by the same amount.
			game.FeverComboModifier += (int) SkillValue;
			InitCounter ();
			return true;
		}

		if (string.Equals (SkillType, "maxComboTime")) {
			game.MaxComboTimeModifier += SkillValue;
			InitCounter ();
			return true;
		}

		return true;
	}

	private void InitCounter() {

		Counter = DurationValue;

	}

	public bool DecrementCounter(string _type, float _decValue) {

		// Only a running countdown on an active skill moves. Example: DurationValue 10 counted
		// down by 4 three times goes 6, 2, 0, and the third call disables the skill and returns
		// true.
		if (Counter <= -1.0f || ! IsSkillOn) {
			return false;
		}

		if (string.Equals (DurationType, _type)) {
			Counter = Mathf.Max(0.0f, Counter - _decValue);

			// if time is up, DISABLE
			if (Counter == 0) {
				// -1 marks the countdown as finished, so later calls return false straight away.
				Counter = -1.0f;
				DisableSkill ();
				return true;
			}

		}

		return false;
	}

	public bool DisableSkill() {

		// Undoes the additive effects with the same SkillValue and Option1 that UseSkill used.
		// Types with no undo, such as timeUp, still clear IsSkillOn but return false.
		if (! IsSkillOn) {
			return false;
		}

		IsSkillOn = false;
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if (string.Equals (SkillType, "attackUp")) {
			foreach (ZZDP_Pet item in game.Player.EquipPets) {
				if (Option1.Equals("All") || Option1.Equals(item.Color.ToString())) {
					item.AttackModifier -= SkillValue;
				}
			}

			return true;
		}

		if (string.Equals (SkillType, "scoreUp")) {
			game.BonusScoreModifier -= SkillValue;
			return true;
		}

		if (string.Equals (SkillType, "feverCombo")) {
			game.FeverComboModifier -= (int) SkillValue;
			return true;
		}

		if (string.Equals (SkillType, "maxComboTime")) {
			game.MaxComboTimeModifier -= SkillValue;
			return true;
		}

		return false;
	}
}
