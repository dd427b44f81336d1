using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition.Type;
using solvoLix.View;

namespace solvoLix.Scene
{
	// 씬 컨트롤러의 기본 클래스: 현재 씬, 지연 씬 로드, 뷰 메시지 전달
	public class ZZScene : MonoBehaviour
	{
		static ZZScene instance;
		static readonly List<ZZViewReceiverPanel> viewReceivers = new List<ZZViewReceiverPanel>();

		public static ZZScene Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<ZZScene>();
				return instance;
			}
		}

		public void LoadSceneWithDelay(string _sceneName, float _delay)
		{
			StartCoroutine(LoadScene(_sceneName, _delay));
		}

		IEnumerator LoadScene(string _sceneName, float _delay)
		{
			yield return new WaitForSeconds(_delay);
			Application.LoadLevel(_sceneName);
		}

		public static void AddViewReceiver(ZZViewReceiverPanel _receiver)
		{
			viewReceivers.Add(_receiver);
		}

		// 등록된 리시버 가운데 이 메시지를 선언한 리시버의 선언된 메서드를 부른다
		public void BroadCastViewMessage(string _message, object _parameter)
		{
			Debug.Log("BroadCastViewMessage : " + _message);
			viewReceivers.RemoveAll(_receiver => _receiver == null);
			foreach (ZZViewReceiverPanel receiver in viewReceivers.ToArray())
				foreach (ViewReceiverMessageInformation information in receiver.MessageInformations.ToArray())
					if (information.message == _message) receiver.SendMessage(information.method, _parameter);
		}
	}
}
