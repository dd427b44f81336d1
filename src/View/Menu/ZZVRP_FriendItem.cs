using UnityEngine;
using Packet.Web;
using solvoLix.View;

// 친구 목록의 한 줄: 이름을 보이고, 버튼들은 목록의 인덱스를 씬으로 보낸다
public class ZZVRP_FriendItem : ZZViewReceiverPanel
{
	public void UpdateFriendItem(ZZDP_Friend _friend, int _index)
	{
		FRIEND_INFO info = _friend.FriendData;
		labels["Label - Name"].Text = info.personal.nickname;
		BroadcastMessage("SetButtonIndex", _index, SendMessageOptions.DontRequireReceiver);
		UpdateFollowButton(!_friend.IsFollow);
	}

	public void UpdateFollowButton(bool _isShow)
	{
		guiObjects["Button - Follow"].SetActive(_isShow);
	}
}
