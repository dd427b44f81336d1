using UnityEngine;
using System.Collections;
using System.Text;
using solvoLix.Network.WebIO;
using solvoLix.Scene;

namespace solvoLix.Manager
{
	// 서버 요청: JSON 을 주소 + REST 이름으로 POST 하고, 응답을 프레임 안에서 콜백으로 넘긴다.
	// 제한 시간 안에 응답이 없거나 실패하면 _showTimeOut 일 때 씬에 OnServerConnectingTimeOut 을 보내고 (확인 누르면 RetryLastRequest),
	// 아니면 콜백에 실패 응답을 넘긴다.
	public class ZZNetManager : MonoBehaviour
	{
		static ZZNetManager netManager;
		static string serverAddress;
		ZZWebRequest lastRequest;

		public static ZZNetManager instance
		{
			get
			{
				if (netManager == null)
				{
					GameObject go = new GameObject("ZZNetManager");
					DontDestroyOnLoad(go);
					netManager = go.AddComponent<ZZNetManager>();
				}
				return netManager;
			}
		}

		public void Init(string _address)
		{
			serverAddress = _address;
		}

		public void Request(string _json, string _restApi, RequestComplete _complete, float _timeout, bool _showTimeOut = false)
		{
			lastRequest = new ZZWebRequest { _json = _json, _restApi = _restApi, _complete = _complete, _timeout = _timeout, _showTimeOut = _showTimeOut };
			StartCoroutine(Send(lastRequest));
		}

		public void RetryLastRequest()
		{
			StartCoroutine(Send(lastRequest));
		}

		IEnumerator Send(ZZWebRequest _req)
		{
			Debug.Log("Request : " + _req._restApi);
			WWW www = new WWW(serverAddress + _req._restApi, Encoding.UTF8.GetBytes(_req._json));
			float timeLimit = Time.realtimeSinceStartup + _req._timeout;
			while (!www.isDone && Time.realtimeSinceStartup < timeLimit)
				yield return null;

			bool answered = www.isDone && www.error == null;
			if (!answered)
				Debug.Log("Request failed : " + _req._restApi + " " + (www.error ?? "time out"));
			if (!answered && _req._showTimeOut)
				ZZScene.Instance.SendMessage("OnServerConnectingTimeOut", SendMessageOptions.DontRequireReceiver);
			else if (_req._complete != null)
				_req._complete(_req, new ZZWebResponse { success = answered, _txt = www.text });
			www.Dispose();
		}
	}
}
