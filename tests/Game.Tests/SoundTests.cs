using solvoLix.Manager;
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void PlayBGMSwitchesTheMusicAndKeepsItWhenTheSameNameComesAgain()
	{
		PlayerLoop.Reset();
		AudioSource bgm = ZZSoundManager.Instance.GetComponent<AudioSource>();
		ZZSoundManager.Instance.PlayBGM("h19_ResultFail", false);
		ZZSoundManager.Instance.PlayBGM("h19_ResultClear");
		Assert.True(bgm.isPlaying && bgm.loop);
		Assert.Equal("h19_ResultClear", bgm.clip.name);
		ZZSoundManager.Instance.PlayBGM("h19_ResultClear", false);
		Assert.True(bgm.loop);
	}

	[Fact]
	public void OptionVolumesApplyAndComeBackFromPlayerPrefs()
	{
		PlayerLoop.Reset();
		ZZSoundManager.Instance.PlayBGM("ui_v1");
		// ZZScene_BaseMenu: OnSliderChangeBGM, OnSliderChangeSE, then OnClickOptionClose keeps them
		ZZSoundManager.Instance.SetVolumeBGM(0.25f);
		ZZSoundManager.Instance.SetVolumeEffect(0.5f);
		PlayerPrefs.SetFloat("bgmVolume", ZZSoundManager.Instance.currentBGMVolume);
		PlayerPrefs.SetFloat("seVolume", ZZSoundManager.Instance.currentEffectVolume);
		Assert.Equal(0.25f, ZZSoundManager.Instance.GetComponent<AudioSource>().volume);

		PlayerLoop.Reset();
		ZZSoundManager.Instance.PlayBGM("ui_v1");
		Assert.Equal(0.25f, ZZSoundManager.Instance.GetComponent<AudioSource>().volume);
		Assert.Equal(0.5f, ZZSoundManager.Instance.currentEffectVolume);
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void LocalizedTextComesFromTheDataFileByKey()
	{
		Assert.Equal("I cleared a stage! Can you beat my score?", ZZLocalizationManager.Instance.Get("EplayStageScore"));
	}
}
