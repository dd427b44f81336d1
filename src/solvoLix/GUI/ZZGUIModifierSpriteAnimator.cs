using UnityEngine;

namespace solvoLix.GUI
{
	// 스프라이트 애니메이터: 재생한 클립 이름을 가진다 (길이를 모르는 클립은 곧 끝난다)
	public class ZZGUIModifierSpriteAnimator : MonoBehaviour
	{
		string clipName;

		public void Play(string _clipName) { clipName = _clipName; }
		public bool IsPlaying() { return false; }
		public bool ContainAnimation(string _clipName) { return true; }
	}
}
