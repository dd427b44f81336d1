using UnityEngine;
using System.Collections;
using Packet.Web;
using solvoLix.View;

// 랭킹 목록의 한 줄: 순위, 이름, 기록. 내 줄은 반짝인다 (FlashPanel)
public class ZZVRP_MainMenuRank : ZZViewReceiverPanel
{
	public void UpdateMainMenuRank(INFINITE_INFO _info, int _index)
	{
		labels["Label - Rank"].Text = (_index + 1).ToString();
		labels["Label - Name"].Text = _info.uid;
		labels["Label - Score"].Text = _info.tier.ToString();
	}

	public void UpdateMainMenuRank(int _index, bool _isTire)
	{
		ZZDP_ReceivedServer received = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
		UpdateMainMenuRank((_isTire ? received.InfinityTireRanking : received.InfinityRanking).rankings[_index], _index);
	}

	public void UpdateStageRank(int _index)
	{
		PROGRESS_INFO info = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking[_index];
		labels["Label - Rank"].Text = (_index + 1).ToString();
		labels["Label - Name"].Text = info.personal.nickname;
		labels["Label - Score"].Text = (info.stage.highClearIndex + 1).ToString();
	}

	public void FlashPanel(Hashtable _parameter)
	{
		guiObjects["Sprite - Flash"].SetActive(true);
	}

	public void UnflashPanel(Hashtable _parameter)
	{
		guiObjects["Sprite - Flash"].SetActive(false);
	}
}
