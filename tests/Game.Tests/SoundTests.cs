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
	public void OptionSliderVolumesApplyAndComeBackFromPlayerPrefs()
	{
		Scenes.Start("StageMenu");
		GameObject scene = GameObject.Find("Scene_StageSelect");
		scene.SendMessage("OnSliderChangeBGM", 0.25f);
		scene.SendMessage("OnSliderChangeSE", 0.5f);
		Assert.Equal(0.25f, ZZSoundManager.Instance.GetComponent<AudioSource>().volume);
		scene.SendMessage("OnClickOptionClose");

		Scenes.Start("ModeSelect");
		Scenes.Run(Scenes.Frame);
		AudioSource bgm = ZZSoundManager.Instance.GetComponent<AudioSource>();
		Assert.Equal("ui_v1", bgm.clip.name);
		Assert.Equal(0.25f, bgm.volume);
		Assert.Equal(0.5f, ZZSoundManager.Instance.currentEffectVolume);
		PlayerPrefs.SetFloat("bgmVolume", 1f);
		PlayerPrefs.SetFloat("seVolume", 1f);
	}

	[Fact]
	public void TestFMODLoopingEffectStartsAndStopEffectStopsIt()
	{
		Scenes.Start("TestFMOD");
		GameObject scene = GameObject.Find("Scene_TestFMOD");
		FMOD_StudioSystem.instance.playing.Clear();
		scene.SendMessage("OnClickTestSE03");
		Assert.Single(FMOD_StudioSystem.instance.playing);
		scene.SendMessage("OnClickTestSE04");
		Assert.Empty(FMOD_StudioSystem.instance.playing);
	}

	[Fact]
	public void FMODPassesOverANameNotInTheSoundTableAndStartsADelayedLoopAfterItsDelay()
	{
		Scenes.Start("TestFMOD");
		FMOD_StudioSystem.instance.playing.Clear();
		ZZFMODManager.Instance.PlayBGM("no_such_sound");
		ZZFMODManager.Instance.PlayEffect("no_such_sound");
		ZZDataContainer_163.Instance.soundtable.Add(new ZZData_SoundTable { soundName = "delayed_loop", eventName = "delayed_loop", playDelay = 0.5f });
		ZZFMODManager.Instance.PlayEffect("delayed_loop", 0f, true);
		Scenes.Run(0.6f);
		ZZDataContainer_163.Instance.soundtable.RemoveAll(st => st.soundName == "delayed_loop");
		Assert.Equal("delayed_loop", Assert.Single(FMOD_StudioSystem.instance.playing).path);
		ZZFMODManager.Instance.StopEffect("delayed_loop");
	}

	[Fact]
	public void LocalizedTextComesFromTheDataFileByKey()
	{
		Assert.Equal("I cleared a stage! Can you beat my score?", ZZLocalizationManager.Instance.Get("EplayStageScore"));
	}
}
