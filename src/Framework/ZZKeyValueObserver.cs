/*
 * Tracks groups of numeric conditions and fires a group's callback once all its conditions hold,
 * then drops that group. Game code reports named counters through the ATTR wrappers, such as Score
 * or PetLevel, which pass a name and value to ProcessConditions. Each value is compared against
 * conditions with the same leftArg in every stored group. Flags remember which conditions passed,
 * so a group can complete from values reported in separate calls. Callers register with AddKV and
 * must give conditionFlags one entry per condition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using solvoLix.Util;


/// <summary>
/// One watched group: conditions and conditionFlags are parallel lists, and onComplete runs once
/// every flag is true.
/// </summary>
public class KVConditions
{
	/// <summary>
	/// The callback receives a fresh object carrying no data.
	/// </summary>
	public delegate void OnComplete(object _object);
	
	public List<KVCondition> conditions;
	public List<bool> conditionFlags;
	
	public OnComplete onComplete;
	
}

public class ZZKeyValueObserver : ZZGlobalSingletonData<ZZKeyValueObserver>
{
	
	
	/// <summary>
	/// Registered groups; completed ones are removed at the end of each ProcessConditions pass.
	/// </summary>
	List<KVConditions> mKVList = new List<KVConditions>();
	

	public List<KVConditions> KVList {
		get {
			return mKVList;
		}
		set {
			mKVList = value;
		}
	}
	
	public void AddKV(KVConditions _conditions){
		
		KVList.Add(_conditions);
	}
	
	public void RemoveKV(KVConditions _conditions){
		KVList.Remove(_conditions);
	}
	
	/// <summary>
	/// Updates flags only for conditions whose leftArg equals _varName, setting each to its
	/// comparison result, and reports whether any of them passed. Flags for other names are left
	/// alone. rightArg is parsed as an int on every call, so non-numeric text throws.
	/// </summary>
	bool CheckForCondition(KVConditions _conditions, string _varName, int _value)
	{
		
		int i = 0;
		bool isMatched = false;
		
		foreach(KVCondition condition in _conditions.conditions)
		{
			
			if(string.Equals(condition.leftArg, _varName) )
			{
				if(ProcessOperator(_value, int.Parse(condition.rightArg), condition.middleOps ) )
				{
					// A later failing value resets this flag, so a condition counts only while its
					// latest reported value passes.
					_conditions.conditionFlags[i] = true;
					
					isMatched = true;
				}else{
					
					_conditions.conditionFlags[i] = false;
				}			
			}
			
			i++;
		}		
		
		return isMatched;
		
	}
	
	/// <summary>
	/// Supports only &gt;, &lt;, ==, &gt;= and &lt;=; any other operator string counts as not met.
	/// </summary>
	bool ProcessOperator(int _leftValue, int _rightValue, string _operator){
		
		if(string.Equals(_operator, ">")){
			return _leftValue > _rightValue;
		}
		
		if(string.Equals(_operator, "<")){
			return _leftValue < _rightValue;
		}
		
		if(string.Equals(_operator, "==")){
			return _leftValue == _rightValue;
		}
		
		if(string.Equals(_operator, ">=")){
			return _leftValue >= _rightValue;
		}
		
		if(string.Equals(_operator, "<=")){
			return _leftValue <= _rightValue;
		}
		
		return false;
	}
	
	bool CheckForFlags(KVConditions _conditions)
	{
		
		// An empty flag list counts as all met.
		foreach(bool flag in _conditions.conditionFlags)
		{
			
			if(flag==false)
			{
				
				return false;
			}
		}
		
		return true;
	}
	
	void ProcessConditions(string _varName, int _value){
		
		int i = 0;
		
		// Iterating a snapshot lets matched groups be nulled by position in the live list and
		// purged after the loop.
		foreach(KVConditions kv in KVList.ToArray())
		{
			// Completion is checked only when this call passed at least one condition. For a group
			// needing score > 100 and combo > 5, Score(150) sets the first flag, and Combo(6) then
			// sets the second and fires the group.
			if(CheckForCondition(kv, _varName, _value))
			{
				
				if(CheckForFlags(kv))
				{
					
					// onComplete must be set, and each group fires at most once because it is
					// removed below.
					kv.onComplete(new object());
					
					KVList[i] = null;
				}
			}
			
			i++;
		}
		
		// Removes every group completed in this pass.
		KVList.RemoveAll((item) => item == null); 
		
	}
	
	/// <summary>
	/// Drops all groups without firing their callbacks.
	/// </summary>
	public void RemoveKVAll ()
	{
		KVList.Clear();
	}
	
	#region ATTR
	
	/// <summary>
	/// Each wrapper forwards its value under a fixed name that a condition's leftArg must match
	/// exactly.
	/// </summary>
	public void Score(int _value)
	{
		ProcessConditions("score", _value);
	}
		
	public void Rank(int _value){			
		ProcessConditions("rank", _value);
	}

	public void Combo(int _value)
	{
		ProcessConditions("combo", _value);
	}

	public void MaxCombo(int _value)
	{
		ProcessConditions("maxCombo", _value);
	}

	public void StageFiveComboCount(int _value)
	{
		ProcessConditions("stageFiveComboCount", _value);
	}

	public void StageComboCount(int _value)
	{
		ProcessConditions("stageComboCount", _value);
	}



	public void PlayCount(int _value)
	{
		ProcessConditions("playCount", _value);
	}

	public void TotalPlayCount(int _value)
	{
		ProcessConditions("totalPlayCount",_value);
	}

	public void TotalStageClearCount(int _value)
	{
		ProcessConditions("totalStageClearCount",_value);
	}

	/// <summary>
	/// Reports under "currentGrade", a name unrelated to the method's own name.
	/// </summary>
	public void ThreeStar(int _value){			
		ProcessConditions("currentGrade", _value);
	}

	/// <summary>
	/// Reports under "wave".
	/// </summary>
	public void WaveCount(int _value){			
		ProcessConditions("wave", _value);
	}

	/// <summary>
	/// Reports under "pair".
	/// </summary>
	public void TilePairCount(int _value){			
		ProcessConditions("pair", _value);
	}

	public void PetActiveCount(int _value){			
		ProcessConditions("petActive", _value);
	}

	public void FeverCount(int _value){			
		ProcessConditions("fever", _value);
	}


	public void PetEquipCount(int _value){			
		ProcessConditions("petEquipCount", _value);
	}

	public void PetLevel(int _value){			
		ProcessConditions("petLevel", _value);
	}

	public void TrialCharacterUse(int _value){			
		ProcessConditions("trialCharacterUse", _value);
	}

	public void CashShopUse(int _value){			
		ProcessConditions("cashShopUse", _value);
	}

	public void HighestStageClear(int _value){			
		ProcessConditions("highestStageClear", _value);
	}

	public void GainTotalStar(int _value){			
		ProcessConditions("gainTotalStar", _value);
	}

	/// <summary>
	/// The reported key is spelled faildStageCount, so condition data must use that exact spelling.
	/// </summary>
	public void FaildStageCount(int _value){			
		ProcessConditions("faildStageCount", _value);
	}

	public void GainGoldFromStage(int _value){			
		ProcessConditions("gainGoldFromStage", _value);
	}

	#endregion



}
