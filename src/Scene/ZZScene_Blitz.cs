using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet.Web;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Scene;

//Blitz 플레이 씬: BlitzMenu 가 불러 둔 스테이지에서 제한 시간 안에 몬스터를 잡는다
public class ZZScene_Blitz : ZZScene
{
	private bool isPaused;
	private bool isGameOver;
	private bool isTimeAlert;
	private int gainExp;

	IEnumerator Start()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		dpGame.IsStageMode = false;
		dpGame.IsPrevModeSelectScene = false;

		//리더 펫의 피버 스킬, 시작 패시브 스킬
		if (dpGame.Player.EquipPets[0] != null)
		{
			dpGame.Player.FeverPetIndex = 0;
		}
		foreach (ZZDP_Pet pet in dpGame.Player.EquipPets)
		{
			if (pet != null) pet.UsePassiveSkill("start");
		}

		BroadCastViewMessage("ShowGameInit", new Hashtable());
		Hashtable param = new Hashtable();
		param.Add("animName", "Open_Stage");
		BroadCastViewMessage("ShowFaceDoorOpen", param);

		yield return new WaitForSeconds(0.3f);

		BroadCastViewMessage("GameStart", param);

		yield return new WaitForSeconds(2.6f);

		//튜토리얼 판은 안내를 보이고 시간을 멈춘 채 시작한다 (튜토리얼이 판을 끝낸다)
		if (!dpGame.SawTutorialBlitz && (dpGame.CurrentTutorialSection.Equals("BlitzPlay") || dpGame.CurrentTutorialSection.Equals("BlitzPlayCharacterChange")))
		{
			isPaused = true;
			BroadCastViewMessage("StopTime", new Hashtable());
			BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
		}
		StartCoroutine(ElapseTime());
	}

	IEnumerator ElapseTime()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		float spawnTime = 0f;

		while (dpGame.TimeRemaining > 0.0f)
		{
			yield return new WaitForEndOfFrame();
			if (isPaused || dpGame.IsTimeStop || isGameOver)
			{
				continue;
			}

			dpGame.TimeRemaining -= Time.deltaTime;
			dpGame.BlitzStage.CurrentComboTime += Time.deltaTime;

			//남은 10초 경고
			if (!isTimeAlert && dpGame.TimeRemaining <= 10f)
			{
				isTimeAlert = true;
				BroadCastViewMessage("ShowBlitzTimeAlert", new Hashtable());
			}

			//빈 칸에 예고한 타일을 놓고 다음 타일을 예고한다
			spawnTime += Time.deltaTime;
			if (spawnTime >= GameDefine.BlitzTileSpawnTime)
			{
				spawnTime = 0f;
				Hashtable tiles = dpGame.BlitzStage.ProcessTileAdd();
				tiles.Add("tilesRemoved", new List<List<Point2D>>());
				BroadCastViewMessage("ShowBlitzTileGroup", tiles);
				tiles = dpGame.BlitzStage.CreateTileQueue();
				tiles["leftPopTileCount"] = dpGame.TileCountInc;
				BroadCastViewMessage("ShowBlitzPreviewTile", tiles);
			}
		}

		ProcessGameOver();
	}

	//적이 죽었으면 점수, 골드, 경험치를 얻고 다음 웨이브의 적을 부른다
	void CheckEnemySpawn()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_BlitzStage dpStage = dpGame.BlitzStage;
		if (isGameOver || dpStage.CheckForEnemy())
		{
			return;
		}

		ZZDP_TileEnemy enemy = dpStage.GetCurrentEnemy();
		int killScore = dpStage.CalculateBlitzKillScore(dpStage.CurrentWave, enemy, enemy.MaxHp);
		Hashtable param = new Hashtable();
		param.Add("preTotalScore", dpGame.Score);
		dpGame.Score += killScore;
		param.Add("totalScore", dpGame.Score);
		param.Add("score", killScore);
		dpGame.StageGold += dpStage.CalculateBlitzKillGold(enemy);
		gainExp += dpStage.CalculateBlitzKillExp(enemy);

		//마지막 웨이브는 되풀이한다
		if (ZZDataContainer_163.Instance.blitzwavetable.Exists(item => item.wave == dpStage.CurrentWave + 1))
		{
			dpStage.CurrentWave++;
		}
		dpGame.CurrentWave = dpStage.CurrentWave;

		Hashtable enemyParam = dpStage.CreateBlitzEnemyTiles();
		BroadCastViewMessage(dpStage.FindCurrentEnemy().EnemySize == 4 ? "ShowBlitzBossAppear" : "ShowBlitzTileGroup", enemyParam);
		BroadCastViewMessage("UpdateBlitzWave", param);
	}

	//판은 시간마다 채워지므로 막힘으로 끝나지 않는다
	void ProcessTileMatchCleanup()
	{
	}

	//Blitz 에는 폭탄 타일이 없다
	void ProcessBombCheck()
	{
	}

	void ProcessTileClickCleanup()
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzStage.CurrentHintTime = 0.0f;
	}

	//몬스터의 시간 아이템이 시간을 늘렸다: 10초 위로 돌아가면 경고를 끈다
	public void UpdateBlitzTimeUp()
	{
		if (isTimeAlert && ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining > 10f)
		{
			isTimeAlert = false;
			BroadCastViewMessage("HideBlitzTimeAlert", new Hashtable());
		}
	}

	public void RestartTime()
	{
		isPaused = false;
		BroadCastViewMessage("RestartTime", new Hashtable());
	}

	//시간이 다 되면 결과를 서버에 보낸다
	void ProcessGameOver()
	{
		if (isGameOver)
		{
			return;
		}
		isGameOver = true;

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		dpGame.Score = dpGame.BlitzStage.CalculateBlitzResultScore();

		REQ_INFINITE_RESULT packet = new REQ_INFINITE_RESULT();
		packet.uid = GameDefine.GetAID();
		packet.score = dpGame.Score;
		packet.wave = dpGame.BlitzStage.CurrentWave;
		packet.incGold = dpGame.StageGold;
		packet.incExp = gainExp;

		ZZNetManager.instance.Request(ZZJsonProtocol.ToString(packet), packet.RestApiString(), ResponseBlitzResult, 5.0f, true);
		BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}

	void ResponseBlitzResult(ZZWebRequest _req, ZZWebResponse _res)
	{
		if (_res.success)
		{
			ACK_INFINITE_RESULT packet = ZZJsonProtocol.ToObject<ACK_INFINITE_RESULT>(_res._txt);

			switch (packet.result)
			{
				case 200:
					{
						ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
						ZZDP_Pet leader = dpGame.Player.EquipPets[0];
						int[] petLevelUpCount = new int[dpGame.Player.EquipPets.Length];
						dpGame.Gold = packet.curGold;
						dpGame.BlitzHighScore = Mathf.Max(dpGame.BlitzHighScore, dpGame.Score);
						if (leader != null)
						{
							int level = leader.Level;
							leader.Exp = packet.exp;
							leader.ProcessExpLevelUp();
							petLevelUpCount[0] = leader.Level - level;	//경험치는 리더 펫이 얻는다
						}

						Hashtable param = new Hashtable();
						param.Add("highScore", dpGame.BlitzHighScore);
						param.Add("currentScore", dpGame.Score);
						param.Add("petLevelUpCount", petLevelUpCount);
						BroadCastViewMessage("HideConnectionServer", param);
						BroadCastViewMessage("ShowBlitzGameOver", param);
						Debug.Log("ResponseBlitzResult succeed");
					}
					break;

				default:
					{
						BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
						Debug.Log("unhandle ResponseBlitzResult");
					}
					break;
			}
		}
	}

	// callback
	public void OnClickPause(GameObject _obj)
	{
		Time.timeScale = 0.0f;
		isPaused = true;
		BroadCastViewMessage("ShowPauseMenu", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	public void OnClickPauseResume(GameObject _obj)
	{
		Time.timeScale = 1.0f;
		isPaused = false;
		BroadCastViewMessage("HidePauseMenu", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	//결과 없이 나간다
	public void OnClickPauseExit(GameObject _obj)
	{
		Time.timeScale = 1.0f;
		isGameOver = true;
		BroadCastViewMessage("HidePauseMenu", new Hashtable());
		OnClickBlitzGameOverHome(null);
	}

	public void OnClickBlitzResultSkip(GameObject _obj)
	{
		BroadCastViewMessage("UpdateBlitzResultSkip", new Hashtable());
	}

	public void OnClickBlitzGameOverHome(GameObject _obj)
	{
		//튜토리얼 판의 결과에서: 다음 구간은 BlitzMenu 에서 이어진다
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		string nextSection = dpGame.CurrentTutorialSection.Equals("BlitzPlayLevelUp") ? "BlitzMenuClick" : dpGame.CurrentTutorialSection.Equals("BlitzFeverModeEnd") ? "BlitzCharacterCombineMenu" : null;
		if (!dpGame.SawTutorialBlitz && nextSection != null)
		{
			dpGame.CurrentTutorialSection = nextSection;
			dpGame.CurrentTutorialSectionCount = 1;
			dpGame.StoreTutorialData();
		}
		Hashtable param = new Hashtable();
		param.Add("animName", "Open");
		BroadCastViewMessage("DisableBlitzOverButtons", param);
		BroadCastViewMessage("ShowFaceDoorClose", param);
		LoadSceneWithDelay("BlitzMenu", 0.6f);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
}
