/*
 * Builds a quest reward from its rewardquest table row, then credits or displays it. Each of the
 * row's two slots with a non-empty type becomes one QuestReward, so Rewards holds zero to two
 * entries in slot order; ProcessRewards credits them to ZZDP_Game and GetRewardParameter shows the
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;

public class ZZDP_Reward {
    string name;                                         
    int iDNumber;                                         
    bool isNew = true;
    List<QuestReward> rewards = new List<QuestReward>();

    public ZZDP_Reward(int _rewardID) {
        // Find returns null for an unknown ID, so the next line throws NullReferenceException.
        ZZData_Reward reward = ZZDataContainer_163.Instance.rewardquest.Find(item => item.rewardID == _rewardID);
        Name = reward.rewardName;
        IDNumber = reward.rewardID;

        QuestReward r;
        if(!string.IsNullOrEmpty(reward.rwd01_type)) {
            r = new QuestReward();
            r.type = reward.rwd01_type;
            r.name = reward.rwd01_name;
            // A value of "500" gives option 500; non-numeric text throws FormatException.
            r.option = int.Parse(reward.rwd01_value);
            Rewards.Add(r);
        }
        if(!string.IsNullOrEmpty(reward.rwd02_type)) {
            r = new QuestReward();
            r.type = reward.rwd02_type;
            r.name = reward.rwd02_name;
            r.option = int.Parse(reward.rwd02_value);
            Rewards.Add(r);
        }
    }

    #region - Property
    public string Name {
        get { return name; }
        set { name = value; }
    }

    public int IDNumber {
        get { return iDNumber; }
        set { iDNumber = value; }
    }

    public bool IsNew {
        get { return isNew; }
        set { isNew = value; }
    }

    public List<QuestReward> Rewards {
        get { return rewards; }
        set { rewards = value; }
    }
    #endregion

    /// <summary>
    /// Gold, cash and exp amounts go to Gold, Cash and Player.Exp; other or differently cased types
    /// are skipped, and each call credits again.
    /// </summary>
    public void ProcessRewards() {
        foreach(QuestReward r in Rewards) {
            if(string.Equals(r.type, "gold")) {
                ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold += r.option;
            } else if(string.Equals(r.type, "cash")) {
                ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash += r.option;
            } else if(string.Equals(r.type, "exp")) {
                ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Exp += r.option;
            }
        }
    }

    /// <summary>
    /// Uses only Rewards[0], so an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    public Hashtable GetRewardParameter() {
        Hashtable reward = new Hashtable();
        reward.Add("rewardTitle", ZZLocalizationManager.Instance.Get(Name));
        reward.Add("rewardType", Rewards[0].type);
        reward.Add("rewardName", Rewards[0].name);
        reward.Add("rewardValue", Rewards[0].option.ToString());
        reward.Add("isNewMark", IsNew);

        return reward;
    }
}
