// Stand-in for NetEase's NtUniSdk (sign-in and billing): signs in a made-up user; an order always comes back unpaid.
// Answers go, as the SDK's Unity bridge sends them, to the callback module object in the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace NtUniSdk.Unity3d
{
	public class NtOrderInfo
	{
		public string orderId;
	}

	public static class SdkU3d
	{
		// Delivers queued answers to the callback module in the frame loop.
		class Bridge : MonoBehaviour
		{
			void Update()
			{
				GameObject module = GameObject.Find(callbackModule ?? "");
				if (module == null) return;
				KeyValuePair<string, object>[] answers = pending.ToArray();
				pending.Clear();
				foreach (KeyValuePair<string, object> answer in answers)
					module.SendMessage(answer.Key, answer.Value, SendMessageOptions.DontRequireReceiver);
			}
		}

		static readonly Dictionary<string, string> props = new Dictionary<string, string>();
		static readonly List<KeyValuePair<string, object>> pending = new List<KeyValuePair<string, object>>();
		static string callbackModule;
		static Bridge bridge;

		static void Answer(string _message, object _value)
		{
			if (bridge == null)
			{
				GameObject go = new GameObject("NtUniSdk");
				Object.DontDestroyOnLoad(go);
				bridge = go.AddComponent<Bridge>();
			}
			pending.Add(new KeyValuePair<string, object>(_message, _value));
		}

		public static void setCallbackModule(string _objectName) { callbackModule = _objectName; }
		public static void setSdk(string _sdk) {}
		public static void init() {}
		public static void regProduct(string _goodsId, string _goodsName, int _price, int _count) {}
		public static void setUserInfo(string _key, string _value) {}
		public static void ntOpenManager() {}
		public static void removeCheckedOrders(string _orderId) {}

		public static void setPropStr(string _key, string _value) { props[_key] = _value; }
		public static string getPropStr(string _key) { return props.TryGetValue(_key, out string value) ? value : null; }

		public static string getChannel() { return "netease"; }
		public static string getAppChannel() { return "netease"; }
		public static string getPlatform() { return "ad"; }
		public static string getUdid() { return System.Environment.MachineName; }
		public static string getSDKVersion(string _channel) { return "1.0"; }

		public static void ntLogin()
		{
			if (getPropStr("UIN") == null) setPropStr("UIN", "10001");
			setPropStr("SESSION", System.Guid.NewGuid().ToString("N"));
			setPropStr("DEVICE_ID", getUdid());
			Answer("OnCompleteUniSDKLogin", null);
		}

		public static void ntLogout()
		{
			props.Remove("SESSION");
			Answer("OnCompleteLogout", null);
		}

		public static void ntOpenExitView() { Answer("OnClickGameExitConfirm", null); }
		public static void ntIsDarenUpdated() { Answer("OnCompleteIsDarenUpdated", false); }

		public static void ntCheckOrder(string _goodsId, string _orderId, string _goodsName, string _description)
		{
			Answer("OnFailPurchase", new NtOrderInfo { orderId = _orderId });
		}
	}
}
