using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests
{
	class Waiter : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		public IEnumerator WaitThenMark(float _seconds)
		{
			yield return new WaitForSeconds(_seconds);
			heard.Add("resumed at " + Time.time.ToString("0.0"));
		}
		void Ping(int _value) { heard.Add("ping " + _value); }
	}

	class Listener : MonoBehaviour
	{
		public int pings;
		void Ping() { pings++; }
	}

	[Fact]
	public void LogoLoadsUserRegisterAfterTwoSecondsOfGameTime()
	{
		Scenes.Start("Logo");
		Assert.NotNull(GameObject.Find("Scene_Logo").GetComponent<ZZScene_Logo>());
		Scenes.Run(1.9f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Scenes.Run(0.2f);
		Assert.Equal("UserRegister", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Scene_Logo"));
	}

	[Fact]
	public void WaitForSecondsCountsScaledTimeAndSendMessageReachesEveryComponent()
	{
		Scenes.Start("Logo");
		GameObject go = new GameObject("probe");
		Waiter waiter = go.AddComponent<Waiter>();
		Listener listener = go.AddComponent<Listener>();
		Time.timeScale = 0.5f;
		waiter.StartCoroutine(waiter.WaitThenMark(1f));
		Scenes.Run(1.5f);
		Assert.Empty(waiter.heard);
		Scenes.Run(0.6f);
		Assert.Single(waiter.heard);

		go.SendMessage("Ping", 7);
		go.SendMessage("Ping");
		Assert.Equal(2, listener.pings);
		Assert.Contains("ping 7", waiter.heard);
	}
}
