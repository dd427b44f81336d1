using UnityEngine;
using Packet.Web;
using solvoLix.View;

// 선물함의 한 줄: 메시지와 수량을 보이고, 받기 버튼은 목록의 인덱스를 씬으로 보낸다
public class ZZVRP_GiftItem : ZZViewReceiverPanel
{
	public void UpdateGiftItem(GIFT_INFO _gift, int _index)
	{
		UpdateGiftItemPreview(_gift);
		BroadcastMessage("SetButtonIndex", _index, SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateGiftItemPreview(GIFT_INFO _gift)
	{
		labels["Label - Message"].Text = _gift.message;
		labels["Label - Value"].Text = _gift.value.ToString("#,##0");
	}
}
