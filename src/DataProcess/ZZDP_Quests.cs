/*
 * Groups the main-quest table into categories and keeps, for each category index, a list of active
 * quests and a queue of pending ones, plus one list of completed quests. InitQuests builds these
 * from saved completed IDs and activates the first pending quest in each group.
 * ProcessCompleteQuest and RefreshQuestLists take completed quests out of the active lists by
 * leaving null slots. UpdateNewQuestList then removes those slots and refills each group from its
 * queue up to MainQuestStageSize, registering each new quest with the observer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZZDP_Quests
{

	private List<ZZDP_Quest> completeQuestList = new List<ZZDP_Quest>();
	public List<ZZDP_Quest> CompleteQuestList
	{
		get { return completeQuestList; }
		set { completeQuestList = value; }
	}
    
    private List<List<ZZDP_Quest>> questCategory = new List<List<ZZDP_Quest>>();
    public List<List<ZZDP_Quest>> QuestCategory
    {
        get { return questCategory; }
        set { questCategory = value; }
    }

    private List<Queue<ZZDP_Quest>> questQueues = new List<Queue<ZZDP_Quest>>();
    public List<Queue<ZZDP_Quest>> QuestQueues
    {
        get { return questQueues; }
        set { questQueues = value; }
    }

    /// <summary>
    /// This is the target number of active quests per group when UpdateNewQuestList refills;
    /// InitQuests activates only one per group regardless.
    /// </summary>
    private int mainQuestStageSize = 1;
    public int MainQuestStageSize
    {
        get { return mainQuestStageSize; }
        set { mainQuestStageSize = value; }
    }

    public ZZDP_Quests()
    {
    }
	
	public void InitQuests(int[] _completeQuests)
	{
        List<ZZData_Quest> mainQuests = ZZDataContainer_163.Instance.mainquest_stage;
        QuestCategory.Clear();
        QuestQueues.Clear();
		CompleteQuestList.Clear();

		// Drops every existing observer registration, so re-initializing does not keep earlier
		// registrations alongside the new ones.
		ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.RemoveKVAll();
        for (int i = 0; i < mainQuests.Count; ++i)
        {
            bool flag = false;
            for(int j = 0; j < _completeQuests.Length; ++j)
            {
                flag |= (_completeQuests[j] == mainQuests[i].questID);
            }

            // A new group starts whenever the category differs from the previous row's. Groups
            // therefore rely on rows of one category being contiguous: categories A, A, B, A give
            // three groups.
            if (i == 0 || (mainQuests[i].questCategory != mainQuests[i - 1].questCategory))
            {
                QuestCategory.Add(new List<ZZDP_Quest>());
                QuestQueues.Add(new Queue<ZZDP_Quest>());
            }

            if (flag == false)
            {
                QuestQueues[QuestQueues.Count - 1].Enqueue(new ZZDP_Quest(mainQuests[i]));;
            }
			else
			{
				CompleteQuestList.Add(new ZZDP_Quest(mainQuests[i]));
			}
        }

        for(int i = 0; i < QuestQueues.Count; ++i)
        {
            if(QuestQueues[i].Count <= 0)
            {
                continue;
            }

            // Example: rows 1 and 2 in category A, row 3 in B, and completed [1]. Quest 1 goes to
            // CompleteQuestList, and quests 2 and 3 become active.
            ZZDP_Quest quest = QuestQueues[i].Dequeue();

            quest.RegisterQuest();
            QuestCategory[i].Add(quest);
        }
	}

	public void ProcessCompleteQuest(int[] _completeQuests)
	{
		for(int i = 0; i < _completeQuests.Length; ++i)
		{
			for(int j = 0; j < QuestCategory.Count; ++j)
			{
				int idx = QuestCategory[j].FindIndex(item => item != null && item.IDNumber == _completeQuests[i]);
				
				if(idx == -1)
				{
					continue;
				}

                ZZDP_Quest quest = QuestCategory[j][idx];
				
				quest.IsComplete = true;

                // Nulling the slot rather than removing it keeps indices stable;
                // UpdateNewQuestList compacts the list later.
                QuestCategory[j][idx] = null;

                CompleteQuestList.Add(quest);
			}
		}
	}
	
    public void RefreshQuestLists(Queue<ZZDP_Quest> _completeQuests)
    {
        for (int i = 0; i < QuestCategory.Count; ++i)
        {
            for (int j = 0; j < QuestCategory[i].Count; ++j)
            {
                ZZDP_Quest quest = QuestCategory[i][j];

                if (quest == null)
                {
                    continue;
                }
                if (quest.IsComplete == false)
                {
                    continue;
                }
                // The caller's queue receives each quest found complete, such as one flagged by
                // OnComplete.
                _completeQuests.Enqueue(quest);
                CompleteQuestList.Add(quest);
                QuestCategory[i][j] = null;

				Debug.Log("quest clear!");
            }
        }
    }

    

	public List<ZZDP_Quest> UpdateNewQuestList()
	{
		List<ZZDP_Quest> result = new List<ZZDP_Quest>();
		
        for (int i = 0; i < QuestCategory.Count; ++i)
        {
            // Clears the null slots left by ProcessCompleteQuest and RefreshQuestLists.
            QuestCategory[i].RemoveAll(item => item == null);
        }

        for (int i = 0; i < QuestQueues.Count; ++i)
        {
            for(int j = 0; j < QuestQueues[i].Count; ++j)
            {
                // k is the number of free slots. With stage size 1, an emptied group and queue [4,
                // 5], only quest 4 is dequeued, because the free count then drops to zero.
                for (int k = MainQuestStageSize - QuestCategory[i].Count;  k > 0 && QuestQueues[i].Count > 0; --k)
                {
                    ZZDP_Quest newQuest = QuestQueues[i].Dequeue();
                    
                    newQuest.RegisterQuest();

                    QuestCategory[i].Add(newQuest);

                    result.Add(newQuest);

					Debug.Log("new quest added");
                }
            }
        }

		return result;
	}

	public System.Collections.Hashtable GetQuestParameter(ZZDP_Quest _dpQuest)
	{
		string questName = string.Empty;
		string questDesc = string.Empty;
		
		// Requires at least one condition. With two or more, the first two right-hand values fill
		// the localized format, and a third is never used.
		if(_dpQuest.Conditions.Count >= 2)
		{
			questName = string.Format(solvoLix.Manager.ZZLocalizationManager.Instance.Get("Quest_" + _dpQuest.Name), _dpQuest.Conditions[0].rightArg, _dpQuest.Conditions[1].rightArg);
			questDesc = string.Format(solvoLix.Manager.ZZLocalizationManager.Instance.Get("Quest_" + _dpQuest.Name + "_desc"), _dpQuest.Conditions[0].rightArg, _dpQuest.Conditions[1].rightArg);
		}
		else
		{
			questName = string.Format(solvoLix.Manager.ZZLocalizationManager.Instance.Get("Quest_" + _dpQuest.Name), _dpQuest.Conditions[0].rightArg);
			questDesc = string.Format(solvoLix.Manager.ZZLocalizationManager.Instance.Get("Quest_" + _dpQuest.Name + "_desc"), _dpQuest.Conditions[0].rightArg);
		}


		System.Collections.Hashtable param = new System.Collections.Hashtable();
		
		param.Add("questName", questName);
		param.Add("questDesc", questDesc);
		param.Add("rewardName", _dpQuest.RewardName);
		param.Add("rewardType", _dpQuest.RewardType);
		param.Add("rewardItemName", _dpQuest.RewardItemName);
		// Unlike GetRewardParameter, rewardValue stays an int here and isNewMark reflects IsNew.
		param.Add("rewardValue", _dpQuest.RewardValue);
		param.Add("isNewMark", _dpQuest.IsNew);
		param.Add("isComplete", _dpQuest.IsComplete);

		return param;
	}
}
