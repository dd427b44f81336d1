using UnityEngine;
using System.Collections;

namespace solvoLix.Scene
{
	// 씬 컨트롤러의 기본 클래스: 현재 씬, 지연 씬 로드, 뷰 메시지 전달
	public class ZZScene : MonoBehaviour
	{
		static ZZScene instance;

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

		public void BroadCastViewMessage(string _message, object _parameter)
		{
			Debug.Log("BroadCastViewMessage : " + _message);
		}
	}
}
