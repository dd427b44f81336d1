using System;
using System.Collections;
using UnityEngine;

namespace solvoLix.View
{
	public static class ZZExt_Animation
	{
		// _delay 초 뒤에 클립을 재생하고 _onPlay를 부른다 (StartCoroutine으로)
		public static IEnumerator Play(this Animation _animation, string _clipName, float _delay, Action _onPlay = null)
		{
			yield return new WaitForSeconds(_delay);
			_animation.Play(_clipName);
			if (_onPlay != null) _onPlay();
		}
	}
}
