/*
 * Turns one main-quest data row into a runtime quest with up to three key-value conditions, a
 * single reward and completion flags. RegisterQuest hands the conditions to the global key-value
 * observer with OnComplete as the callback. OnComplete marks the quest complete and broadcasts
 * view messages, and ProcessRewards credits the reward to the game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZZDP_Quest 
{
    public ZZDP_Quest(ZZData_Quest _questData)
    {
		Name = _questData.questName;
		IDNumber = _questData.questID;
		QuestCategory = _questData.questCategory;
		
		// Each of the three condition column sets is used only when its name column is non-empty,
		// so a quest carries zero to three conditions in row order.
		if(string.IsNullOrEmpty(_questData.c01_name) == false)
		{
			KVCondition conditionInit = new KVCondition();
			conditionInit.leftArg = _questData.c01_name;
			conditionInit.middleOps = _questData.c01_op;
			conditionInit.rightArg = _questData.c01_value;

			Conditions.Add(conditionInit);
		}
		
		if(string.IsNullOrEmpty(_questData.c02_name) == false)
		{
			KVCondition conditionInit = new KVCondition();
			conditionInit.leftArg = _questData.c02_name;
			conditionInit.middleOps = _questData.c02_op;
			conditionInit.rightArg = _questData.c02_value;
			
			Conditions.Add(conditionInit);
		}
		
		if(string.IsNullOrEmpty(_questData.c03_name) == false)
		{
			KVCondition conditionInit = new KVCondition();
			conditionInit.leftArg = _questData.c03_name;
			conditionInit.middleOps = _questData.c03_op;
			conditionInit.rightArg = _questData.c03_value;
			
			Conditions.Add(conditionInit);
		}

		// Without a reward name, none of the reward fields are set. RewardType then stays null and
		// RewardValue stays 0, so ProcessRewards grants nothing.
		if(string.IsNullOrEmpty(_questData.rewardName) == false)
		{
			RewardName = _questData.rewardName;
			RewardType = _questData.rwd01_type;
			RewardItemName = _questData.rwd01_name;
			RewardValue = _questData.rwd01_value;
		}
	}

    private string name;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private int iDNumber;
    public int IDNumber
    {
        get { return iDNumber; }
        set { iDNumber = value; }
    }

    private bool isComplete;
	public bool IsComplete
	{
		get { return isComplete; }
		set { isComplete = value; }
	}
	
	private bool isNew = true;
    public bool IsNew
    {
        get { return isNew; }
        set { isNew = value; }
    }

    private bool isRewardObtained;
    public bool IsRewardObtained
    {
        get { return isRewardObtained; }
        set { isRewardObtained = value; }
    }

    /// <summary>
    /// The field initializer creates this list before the constructor body runs, which is why the
    /// constructor can add to it directly.
    /// </summary>
    private List<KVCondition> conditions = new List<KVCondition>();
    public List<KVCondition> Conditions
    {
        get { return conditions; }
        set { conditions = value; }
    }

	private string rewardName;
	public string RewardName
	{
		get { return rewardName; }
		set { rewardName = value; }
	}

	private string rewardType;
	public string RewardType
	{
		get { return rewardType; }
		set { rewardType = value; }
	}

	private string rewardItemName;
	public string RewardItemName
	{
		get { return rewardItemName; }
		set { rewardItemName = value; }
	}

	private int rewardValue;
	public int RewardValue
	{
		get { return rewardValue; }
		set { rewardValue = value; }
	}

	private string questCategory;
	public string QuestCategory
	{
		get { return questCategory; }
		set { questCategory = value; }
	}

    public void RegisterQuest()
    {
        KVConditions conditionHelper = new KVConditions();

        conditionHelper.conditions = new List<KVCondition>();
        conditionHelper.conditionFlags = new List<bool>();

        // The helper receives this quest's own Conditions list, not a copy, and gets one false
        // flag for each condition.
        conditionHelper.conditions = Conditions;
        conditionHelper.onComplete = OnComplete;

        for (int i = 0; i < conditionHelper.conditions.Count; ++i)
        {
            conditionHelper.conditionFlags.Add(false);
        }

        ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.AddKV(conditionHelper);
    }

    public void UnregisterQuest()
    {

    }

	public void OnComplete(object _obj)
	{
		IsComplete = true;
		
		// Both broadcasts share one Hashtable, whose questName is the localized text for "Quest_"
		// plus Name.
		System.Collections.Hashtable param = new System.Collections.Hashtable();
		param.Add("questName", solvoLix.Manager.ZZLocalizationManager.Instance.Get("Quest_" + Name));
		
		solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ShowQuestComplete", param);

		solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("CheckCompleteQuest", param);
	}

    public void ProcessRewards()
    {
        // Reward types match exactly and case-sensitively; any other type, including null, credits
        // nothing.
        if (string.Equals(RewardType, "gold"))
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold += RewardValue;
        }
        else if (string.Equals(RewardType, "cash"))
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash += RewardValue;
        }
        else if (string.Equals(RewardType, "exp"))
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Exp += RewardValue;
        }
    }

    public System.Collections.Hashtable GetRewardParameter()
    {
        System.Collections.Hashtable param = new System.Collections.Hashtable();

        // rewardTitle is the localized reward name, while rewardName carries the raw item name.
        param.Add("rewardTitle", solvoLix.Manager.ZZLocalizationManager.Instance.Get(RewardName));
        param.Add("rewardType", RewardType);
        param.Add("rewardName", RewardItemName);
        // The value is sent as a string here, and isNewMark is always false.
        param.Add("rewardValue", RewardValue.ToString());
        param.Add("isNewMark", false);

        return param;
    }
}
