using System.Collections.Generic;
using UnityEngine;

namespace solvoLix.View
{
	// 여러 뷰 리시버를 함께 움직이는 뷰: 자식 리시버를 이름으로 모은다
	public class ZZViewAnimation : ZZViewReceiverPanel
	{
		public Dictionary<string, ZZViewReceiverPanel> vrpDict = new Dictionary<string, ZZViewReceiverPanel>();

		protected override void Awake()
		{
			base.Awake();
			foreach (KeyValuePair<string, GameObject> pair in guiObjects)
			{
				ZZViewReceiverPanel panel = pair.Value.GetComponent<ZZViewReceiverPanel>();
				if (panel != null) vrpDict[pair.Key] = panel;
			}
		}
	}
}
