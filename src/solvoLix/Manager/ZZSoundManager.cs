using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace solvoLix.Manager
{
	// BGM과 효과음을 이름(Resources/Sound/이름)으로 재생한다. 볼륨은 옵션 화면이 PlayerPrefs에 남긴 bgmVolume, seVolume에서 시작한다.
	public class ZZSoundManager : MonoBehaviour
	{
		static ZZSoundManager instance;
		public static ZZSoundManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject soundManagerObj = new GameObject("SoundManager");
					instance = soundManagerObj.AddComponent<ZZSoundManager>();
					DontDestroyOnLoad(soundManagerObj);
				}
				return instance;
			}
		}

		public float currentBGMVolume = 1.0f;
		public float currentEffectVolume = 1.0f;
		AudioSource bgmSource;
		AudioSource lastEffect;
		Dictionary<string, AudioSource> effectSounds = new Dictionary<string, AudioSource>();

		void Awake()
		{
			currentBGMVolume = PlayerPrefs.GetFloat("bgmVolume", 1.0f);
			currentEffectVolume = PlayerPrefs.GetFloat("seVolume", 1.0f);
			bgmSource = gameObject.AddComponent<AudioSource>();
		}

		// 같은 BGM이 재생 중이면 그대로 둔다.
		public void PlayBGM(string _name, bool _isLoop = true, float _volume = 1.0f, float _pitch = 1.0f)
		{
			if (bgmSource.isPlaying && bgmSource.clip.name == _name)
				return;
			bgmSource.clip = Resources.Load<AudioClip>("Sound/" + _name);
			bgmSource.loop = _isLoop;
			bgmSource.volume = currentBGMVolume * _volume;
			bgmSource.pitch = _pitch;
			bgmSource.Play();
		}

		public IEnumerator FadeDownBGM(float _duration)
		{
			float startVolume = bgmSource.volume;
			for (float t = 0.0f; t < _duration; t += Time.deltaTime)
			{
				bgmSource.volume = startVolume * (1.0f - t / _duration);
				yield return null;
			}
			bgmSource.volume = 0.0f;
		}

		// _isOverlap: 재생 중인 같은 효과음 위에 겹쳐 낸다. _isLoop: StopEffect까지 반복한다.
		public void PlayEffect(string _name, bool _isOverlap = false, bool _isLoop = false, float _volume = 1.0f)
		{
			AudioSource se;
			if (!effectSounds.TryGetValue(_name, out se))
			{
				se = gameObject.AddComponent<AudioSource>();
				se.clip = Resources.Load<AudioClip>("Sound/" + _name);
				effectSounds.Add(_name, se);
			}
			lastEffect = se;
			if (_isOverlap && !_isLoop)
			{
				se.PlayOneShot(se.clip, currentEffectVolume * _volume);
				return;
			}
			se.loop = _isLoop;
			se.volume = currentEffectVolume * _volume;
			se.Play();
		}

		public IEnumerator PlayEffectWithDelay(string _name, float _delay, bool _isOverlap = false, bool _isLoop = false, float _volume = 1.0f)
		{
			yield return new WaitForSeconds(_delay);
			PlayEffect(_name, _isOverlap, _isLoop, _volume);
		}

		// 앞의 효과음을 끝내고 재생한다 (점수가 올라가는 소리).
		public void PlayEffectWithPrevSEEnd(string _name, float _volume = 1.0f)
		{
			if (lastEffect != null)
				lastEffect.Stop();
			PlayEffect(_name, false, false, _volume);
		}

		public void StopEffect(string _name)
		{
			AudioSource se;
			if (effectSounds.TryGetValue(_name, out se))
				se.Stop();
		}

		public void SetVolumeBGM(float _value)
		{
			currentBGMVolume = _value;
			bgmSource.volume = _value;
		}

		public void SetVolumeEffect(float _value)
		{
			currentEffectVolume = _value;
			foreach (AudioSource se in effectSounds.Values)
				se.volume = _value;
		}
	}
}
