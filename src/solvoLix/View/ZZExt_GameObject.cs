using System.Collections;
using UnityEngine;

namespace solvoLix.View
{
	public static class ZZExt_GameObject
	{
		// _delay 초 뒤에 켜거나 끈다 (StartCoroutine으로)
		public static IEnumerator SetActive(this GameObject _go, bool _active, float _delay)
		{
			yield return new WaitForSeconds(_delay);
			_go.SetActive(_active);
		}

		// _delay 초 뒤에 메시지를 보낸다 (StartCoroutine으로)
		public static IEnumerator SendMessage(this GameObject _go, string _methodName, object _value, float _delay = 0f, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			yield return new WaitForSeconds(_delay);
			_go.SendMessage(_methodName, _value, _options);
		}

		public static void SetActiceChild(GameObject _go, bool _active, bool _recursive)
		{
			foreach (Transform child in _go.transform)
			{
				child.gameObject.SetActive(_active);
				if (_recursive) SetActiceChild(child.gameObject, _active, true);
			}
		}
	}
}
