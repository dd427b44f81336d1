using UnityEngine;
using solvoLix.View;

namespace solvoLix.GUI
{
	// GUI 이벤트 보내기의 기본: 같은 오브젝트의 ZZViewSender로 이벤트를 넘긴다
	public class ZZGUIEventSender : MonoBehaviour
	{
		protected ZZViewSender viewSender;

		void Start()
		{
			viewSender = GetComponent<ZZViewSender>();
			OnInitializeGUIComponent();
		}

		public virtual void OnInitializeGUIComponent() {}
		public virtual void OnGUIEvent(object _object) {}
	}
}
