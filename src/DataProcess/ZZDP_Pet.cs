/*
 * Holds one pet's data row plus its mutable state, and derives attack, exp thresholds and level-up
 * eligibility from them. Exp is a running total across all levels, measured against per-level
 * requirements from the petexp table scaled by ExpRate. Gold level-ups spend game gold one-for-one
 * against the missing exp, and each Level assignment is reported to the key-value observer.
 */
using UnityEngine;
using solvoLix.Scene;

public class ZZDP_Pet
{
 	private ZZData_Pets petData;

	private int uid = -1;
	private int level = 1;
	private int exp = 0;
	private ElementType color = ElementType.Neutral;

	public float attackModifier = 1.0f;

	private ZZDP_CharacterPassive passive;

	public ZZDP_Pet(int _id)
	{
		// Both constructors leave petData null when no row matches; InitPetData then skips element
		// and passive setup.
		petData = ZZDataContainer_163.Instance.pets.Find(item => item.iD == _id);
		
		InitPetData(petData);
	}

	public ZZDP_Pet(string _name)
	{
		petData = ZZDataContainer_163.Instance.pets.Find(item => item.name == _name);

		InitPetData(petData);
	}

	public string Name
	{
		get
		{
			return petData.name;
		}
	}

	public int IDNumber
	{
		get
		{
			return petData.iD;
		}
	}

	public int Uid
	{
		get { return uid; }
		set { uid = value; }
	}

	public int Level
	{
		get { return level; }
		set 
		{
			level = value;
			// Runs on every assignment, so ProcessExpLevelUp reports each intermediate level while
			// it counts up.
			ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.PetLevel(level);
		}
	}

	public int Exp
	{
		get { return exp; }
		set { exp = value; }
	}

	public float ExpRate
	{
		get { return petData.expRate; }
	}

	public ZZDP_CharacterPassive Passive
	{
		get { return passive; }
		set { passive = value; }
	}

	public ElementType Color
	{
		get { return color; }
		set { color = value; }
	}

	public int Rare
	{
		get
		{
			return petData.rare;
		}
	}

	public int Attack
	{
		get
		{
			// The cast truncates toward zero, so a base of 105 with modifier 1.5 gives 157.
			return (int)(petData.GetAttack(Level) * AttackModifier);
		}
	}

	public float AttackModifier
	{
		get
		{
			return attackModifier;
		}

		set
		{
			attackModifier = value;
		}
	}

	public int MaxLevel
	{
		get
		{
			return petData.maxLV;
		}
	}

	public int EvolutionID
	{
		get
		{
			return petData.evolution;
		}
	}

	public bool IsLevelUpAvailable()
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold >= GetRestExp() && Level < MaxLevel)
		{
			return true;
		}

		return false;
	}

	public bool IsEvolutionAvailable()
	{
		if(EvolutionID != 0 && Level >= MaxLevel)
		{
			return true;
		}

		return false;
	}

	public int GetRestExp()
	{
		ZZData_PetExp petExp = ZZDataContainer_163.Instance.petexp.Find(item => item.level == Level);
		
		int curExp = (int)(petExp.exp * ExpRate);
		
		// Sums the scaled requirements of all lower levels to find how much of the cumulative Exp
		// lies inside the current level, then returns what is still missing. With requirements 100
		// and 150, ExpRate 1, Level 2 and Exp 180, this gives 150 - (180 - 100) = 70.
		int lastExp = 0;
		for(int i = 1; i < Level; i += 1)
		{
			petExp = ZZDataContainer_163.Instance.petexp.Find(item => item.level == i);
			
			lastExp += (int)(petExp.exp * ExpRate);
		}

		return curExp - (Exp - lastExp);
	}

	public int GetNextExp()
	{
		ZZData_PetExp petExp = ZZDataContainer_163.Instance.petexp.Find(item => item.level == Level);
		
		int curExp = (int)(petExp.exp * ExpRate);

		return curExp;
	}

	public void ProcessGoldLevelUp()
	{
		int restExp = GetRestExp();

		// Costs one gold per missing exp point and does not check IsLevelUpAvailable itself.
		// Afterwards Exp equals the cumulative total of every level up to the old one, so the new
		// level starts with zero progress.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold -= restExp;
		
		Exp += restExp;
		
		Level += 1;
	}

	public void ProcessExpLevelUp()
	{
		// Rebuilds Level from the cumulative Exp by walking thresholds upward from 1. With
		// requirements 100 and 150 and Exp 180, the threshold 100 is passed and 250 is not, so
		// Level ends at 2.
		Level = 1;

		ZZData_PetExp petExp = ZZDataContainer_163.Instance.petexp.Find(item => item.level == Level);
		
		int curExp = (int)(petExp.exp * ExpRate);

		while(curExp <= Exp)
		{
			Level += 1;

			if(Level >= MaxLevel)
			{
				// On reaching MaxLevel, Exp is cut back to the threshold just passed, which drops
				// any surplus.
				Level = MaxLevel;

				Exp = curExp;

				break;
			}

			petExp = ZZDataContainer_163.Instance.petexp.Find(item => item.level == Level);
			
			curExp += (int)(petExp.exp * ExpRate);
		}
	}

	void InitPetData(ZZData_Pets _data)
	{
		if(_data == null) return;

		// Codes other than these five leave Color at its Neutral default.
		switch(_data.color)
		{
			case "F": Color = ElementType.Fire;		break;
			case "A": Color = ElementType.Air;		break;
			case "W": Color = ElementType.Water;	break;
			case "E": Color = ElementType.Earth;	break;
			case "N": Color = ElementType.Neutral;	break;
		}

		if(string.IsNullOrEmpty(_data.passiveSkill) == false)
		{
			// int.Parse throws FormatException if the passive skill column is not an integer.
			Passive = new ZZDP_CharacterPassive(int.Parse(_data.passiveSkill));
		}
	}

	public int GetLevelUpCost()
	{
		int cost = 0;

		return cost;
	}

	public bool UsePassiveSkill(string _skillTrigger)
	{
		if(passive == null) return false;

		if(_skillTrigger.Equals(passive.TriggerType))
		{
			if(_skillTrigger.Equals("end"))
			{
				// An "end" trigger also needs the remaining time to be at or below TriggerValue
				// and the counter to be used up.
				if(ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining > passive.TriggerValue || passive.Counter > 0.0f)
				{
					return false;
				}
			}
			
			return passive.UseSkill();
		}

		return false;
	}

	public bool DisablePassiveSkill(string _durationType)
	{
		if(passive == null || passive.IsSkillOn) return false;

		if(_durationType.Equals(passive.DurationType))
		{
			return passive.DisableSkill();
		}

		return false;
	}
}
