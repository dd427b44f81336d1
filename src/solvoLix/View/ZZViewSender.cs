using UnityEngine;
using solvoLix.Scene;

namespace solvoLix.View
{
	// 버튼의 이벤트를 씬 오브젝트의 핸들러(functionName)로 보낸다: 인덱스가 정해졌으면 인덱스, 아니면 버튼 오브젝트
	public class ZZViewSender : MonoBehaviour
	{
		public string functionName;
		bool hasIndex;
		int buttonIndex;

		void SetButtonIndex(int _index)
		{
			hasIndex = true;
			buttonIndex = _index;
		}

		public void OnReceiveEvent(GameObject _button)
		{
			ZZScene.Instance.SendMessage(functionName, hasIndex ? (object)buttonIndex : _button);
		}
	}
}
