// Play a stage: the Stage scene (ZZScene_Stage + ZZScene_BaseStage + ZZScene_Common) on taps as the player passes them on.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GameServer;
using Packet.Web;
using solvoLix.Definition.Type;
using UnityEngine;
using Xunit;

public class StageTests
{
	static readonly Server server = Server.Start();

	static ZZDP_Game Game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// Logs in _uin and starts stage _stage of theme 1 as StageSelect sets it, until the timer runs.
	static async Task Enter(string _uin, int _stage)
	{
		await Scenes.LogIn(server, _uin, true);
		PlayerPrefs.SetInt("StageTimedModeTutorial", 1);
		Game.Init();
		Game.LoadTheme(1);
		Game.CurrentStageIndex = Game.LastSelectStageIndex = _stage;
		Application.LoadLevel("Stage");
		Scenes.Run(3.5f);
	}

	static void Tile(int _x, int _y)
	{
		GameObject scene = GameObject.Find("Scene_Stage");
		scene.SendMessage("OnClickTile", new ButtonClickParameter { parameter = new Hashtable { { "x", _x }, { "y", _y } }, buttonObject = scene });
	}

	[Fact]
	public async Task PairingTilesClearsTheStageAndTheServerKeepsItsRecord()
	{
		await Enter("stage-clear", 0);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			for (int i = 0; i < 10 && !Game.StageClear; i++)
			{
				var pair = Game.GetCurrentStage().Tiles.FindMatchTiles();
				Tile(pair[0].x, pair[0].y);
				Tile(pair[1].x, pair[1].y);
				Scenes.Run(0.2f);
			}
			Scenes.Run(1f);
			Assert.Contains("BroadCastViewMessage : ShowStageClear", log.ToString());
			Assert.Equal(StageGrade.Three, Game.GetCurrentStage().Grade);
			GameObject scene = GameObject.Find("Scene_Stage");
			scene.SendMessage("OnClickStageClearHome", null);
			await Scenes.RunUntil(() => log.ToString().Contains("ShowStageResultQuest"));
			scene.SendMessage("OnClickQuestNext", null);	// the quests the stage completed are shown first
			await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
		}
		finally
		{
			Console.SetOut(console);
		}
		STAGE_RECORD record = server.Users["stage-clear"].stages.Single();
		Assert.Equal((int)StageGrade.Three, record.grade);
		Assert.Equal(Game.Score, record.highScore);
	}
}
