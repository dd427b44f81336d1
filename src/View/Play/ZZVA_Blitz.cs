/*
 * Drives the Blitz play screen's animations by mapping incoming view messages to handler methods.
 * The handlers pass work on to named child panels through SendMessage. Most handlers fan one
 * message out to several panels, starting some at once and others through ZZExt_GameObject
 * coroutines given a timing value. The boss-appear and overkill sequences run as coroutines that
 * set the shared ZZDP_Game.IsTimeStop flag and show an input-blocking panel, and they clear the
 * flag once their timed steps finish. The overkill sequence also writes back into the Hashtable it
 * receives and adds to the shared game score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.Utility;
using solvoLix.View;
using UnityEngine;

public class ZZVA_Blitz : ZZViewAnimation
{
	/// <summary>
	/// The list is filled only on first access: when it already holds entries it is returned
	/// untouched, so nothing is added twice. Each pair maps a message name to the method that
	/// handles it. The names usually match, but GameStart is handled by ShowGameStartAni and
	/// ShowEnemyDamage by ShowEnemyAllAttack.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations {
		get
		{
            if (messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("GameReady", "GameReady"));
                messageInformations.Add(new ViewReceiverMessageInformation("GameStart", "ShowGameStartAni"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameInit", "ShowGameInit"));

                messageInformations.Add(new ViewReceiverMessageInformation("UpdatePetSkill", "UpdatePetSkill"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemySkillTimeAttack", "ShowEnemySkillTimeAttack"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemySkillWallMaker", "ShowEnemySkillWallMaker"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowActiveSkillTileAttackUp", "ShowActiveSkillTileAttackUp"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowActiveSkillBombBlast", "ShowActiveSkillBombBlast"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowActiveSkillHolySword", "ShowActiveSkillHolySword"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowActiveSkillAttackStance", "ShowActiveSkillAttackStance"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowSkillTarget", "ShowSkillTarget"));
                messageInformations.Add(new ViewReceiverMessageInformation("RemoveActiveSkillTileAttackUp", "RemoveActiveSkillTileAttackUp"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzBossAppear", "ShowBlitzBossAppear"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemyDamage", "ShowEnemyAllAttack"));

                // fever mode
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeEnd", "ShowBlitzFeverModeEnd"));

                // fever mode start & overkill
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeStart", "ShowBlitzFeverModeStart"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzOverKill", "ShowBlitzOverKill"));

                // gameover
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzGameOver", "ShowBlitzGameOver"));
            }

			return messageInformations;
		}
	}

    public void ShowGameInit(Hashtable _parameter)
    {

    }
	
	/// <summary>
	/// The init messages go out synchronously first, so the top and bottom UI and the tiles are set
	/// up before any show step begins. The center UI's ShowGameStart starts at once, while the
	/// tiles, top UI and background share the 2.6 value, which keeps those three in step with each
	/// other.
	/// </summary>
	public void ShowGameStartAni(Hashtable _parameter)
	{
        vrpDict["Anchor - Top UI_Blitz"].SendMessage("InitBlitzGUI", _parameter);
        vrpDict["Anchor - Bottom UI_Blitz"].SendMessage("InitBlitzGUI", _parameter);
		vrpDict["Panel - Tiles"].SendMessage("InitTiles", _parameter);

        StartCoroutine(ZZExt_GameObject.SendMessage(vrpDict["Anchor - Center UI_Blitz"].gameObject, "ShowGameStart", _parameter));
        StartCoroutine(ZZExt_GameObject.SendMessage(vrpDict["Panel - Tiles"].gameObject, "ShowTiles", _parameter, 2.6f));
        StartCoroutine(ZZExt_GameObject.SendMessage(vrpDict["Anchor - Top UI_Blitz"].gameObject, "ShowGameStart", _parameter, 2.6f));
        StartCoroutine(ZZExt_GameObject.SendMessage(vrpDict["Layer - BG"].gameObject, "ShowBG", _parameter, 2.6f));
    }

    public void ShowDoorCloseAni()
    {
        // This reaches into the stage center UI rather than the Blitz one, and this handler is not
        // in the message list above.
        vrpDict["Anchor - Center UI_Stage"].guiObjects["Panel - GameStart"].animation.Play("Move_DoorClose");
    }

    public void ShowBlitzBossAppear(Hashtable _parameter)
    {
        StartCoroutine(ShowBlitzBossAppearAnim(_parameter));
    }
    /// <summary>
    /// Time is stopped for 1 + 3 = 4 seconds in total, which matches the 4f given to the helpers
    /// that switch off the caution skeleton and the input block.
    /// </summary>
    IEnumerator ShowBlitzBossAppearAnim(Hashtable _parameter)
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        dpGame.IsTimeStop = true;

        guiObjects["Panel - InputBlock"].SetActive(true);
        guiObjects["Skel - Caution"].SetActive(true);
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Skel - Caution"], false, 4f));
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - InputBlock"], false, 4f));

        yield return new WaitForSeconds(1.0f);

        // The tiles panel gets the boss message one second in, after the caution has already been
        // shown.
        guiObjects["Panel - Tiles"].SendMessage("ShowBlitzBossAppear", _parameter);

        yield return new WaitForSeconds(3.0f);

        dpGame.IsTimeStop = false;
    }
	
	/// <summary>
	/// The cast unboxes the value directly, so a missing allAttack key throws a
	/// NullReferenceException instead of being treated as false.
	/// </summary>
	public void ShowEnemyAllAttack(Hashtable _parameter)
	{
		bool allAttack = (bool)_parameter["allAttack"];

		if(allAttack == false)
			return;

		guiObjects["Panel - AllAttack"].SetActive(true);
        // Flashes the all-attack panel: it is switched on here and handed to the helper with false
        // and 0.5f to be switched off again.
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - AllAttack"], false, 0.5f));
	}

	/// <summary>
	/// Looks up the object named Root on every call and shakes it by the same amount on x and y,
	/// leaving z still.
	/// </summary>
	public static void ShakeCamera(float _shakeAmount, float _duration)
	{
		GameObject root = GameObject.Find("Root");
		iTween.ShakePosition(root, new Vector3(_shakeAmount, _shakeAmount, 0f), _duration);
	}

	public void ShowBlitzFeverModeStart(Hashtable _parameter)
	{
        ZZSoundManager.Instance.PlayEffect("23_vo_fever", true);
	}

	public void ShowBlitzFeverModeEnd(Hashtable _parameter)
	{
		// Sends a fresh empty Hashtable rather than the incoming parameters.
		guiObjects["Panel - Tiles"].SendMessage("ShowComboBreak", new Hashtable());
	}

	public void ShowBlitzOverKill(Hashtable _parameter)
	{
		StartCoroutine(ShowBlitzOverKillAnim(_parameter));
	}
    /// <summary>
    /// Needs at least one entry in overKillEnemies and damagedTiles, an overKillPoints entry for
    /// every enemy, and an overKillScores entry for every enemy but the last; an empty enemy list
    /// makes the Count - 1 indexing throw. The hit tile is killed first, every enemy except the
    /// last is then spawned and killed in the loop, and the last one is spawned as a tile group and
    /// shown damaged.
    /// </summary>
    private IEnumerator ShowBlitzOverKillAnim(Hashtable _parameter)
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        float killTime = 0.1f;
        float spawnTime = 0.15f;
        float cleanupTime = 0.0f;
        bool isHorizontal = false;

        List<ZZDP_TileEnemy> overKillEnemies = (List<ZZDP_TileEnemy>)_parameter["overKillEnemies"];
        List<Point2D> overKillPoints = (List<Point2D>)_parameter["overKillPoints"];
        List<int> overKillScores = (List<int>)_parameter["overKillScores"];

        // stop game & input lock
        dpGame.IsTimeStop = true;
        guiObjects["Panel - InputBlock"].SetActive(true);
        guiObjects["Skel - OverKillText"].SetActive(true);

        // tile forward position
        guiObjects["Panel - Tiles"].SendMessage("ShowEnemyTileForward", _parameter);

        // The input block is given (0.1 + 0.15) per enemy plus 0.3. For 4 enemies that is 1.3 s,
        // while the waits below add up to 0.1 + 3 × 0.25 + 0.15 + 0.1 = 1.1 s.
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - InputBlock"], false, (killTime + spawnTime) * overKillEnemies.Count + cleanupTime + 0.3f));

        Hashtable tileParam = new Hashtable();

        // count & kill
        vrpDict["Anchor - Center UI_Blitz"].SendMessage("ShowOverKillLabelKillCount", _parameter);

        tileParam = new Hashtable();
        // The first kill uses the tile that was hit rather than an overkill point, and it is drawn
        // with isHorizontal false.
        tileParam.Add("enemyTilePosition", (_parameter["damagedTiles"] as List<Point2D>)[0]);
        tileParam.Add("isHorizontal", isHorizontal);

        guiObjects["Panel - Tiles"].SendMessage("ShowEnemyOverKill", tileParam);

        yield return new WaitForSeconds(killTime);

        guiObjects["Panel - Tiles"].SendMessage("ShowEnemyDamageOverKill", _parameter);

        // Runs Count - 1 times; the last enemy is handled after the loop.
        for (int i = 0; i < overKillEnemies.Count - 1; ++i)
        {
            // spawn & wait
            yield return new WaitForSeconds(spawnTime);

            Hashtable param = new Hashtable();

            //update score
            int overKillScore = overKillScores[i];
            // Records the score before and after adding this enemy's overkill score, so the
            // listener gets both totals and the step.
            param.Add("preTotalScore", dpGame.Score);
            dpGame.Score += overKillScore;

            param.Add("totalScore", dpGame.Score);
            param.Add("score", overKillScore);
            // update score
            ZZScene.Instance.BroadCastViewMessage("UpdateBlitzScore", param);

            // order tile
            List<ZZDP_TileEnemy> enemyList = new List<ZZDP_TileEnemy>();
            enemyList.Add(overKillEnemies[i]);

            // The Hashtable that carried the score update is extended with tile data and sent to
            // the tile panel as well, so it carries both sets of keys.
            param.Add("tileEnemies", enemyList);

            List<Point2D> pointList = new List<Point2D>();
            pointList.Add(overKillPoints[i]);

            param.Add("tileEnemiesPosition", pointList);

            guiObjects["Panel - Tiles"].SendMessage("CreateEnemyTileOverKill", param);

            tileParam = new Hashtable();
            tileParam.Add("enemyTilePosition", overKillPoints[i]);

            // Alternates the kill orientation. Because the first kill used false, the kills in the
            // loop go true, false, true and so on.
            if (isHorizontal == true)
                isHorizontal = false;
            else
                isHorizontal = true;

            tileParam.Add("isHorizontal", isHorizontal);

            guiObjects["Panel - Tiles"].SendMessage("ShowEnemyOverKill", tileParam);

            // count & kill
            vrpDict["Anchor - Center UI_Blitz"].SendMessage("ShowOverKillLabelKillCount", _parameter);

            yield return new WaitForSeconds(killTime);

            List<int> tileValue = new List<int>();
            tileValue.Add(overKillEnemies[i].Hp);
            // These writes change the caller's Hashtable, so later sends of _parameter, including
            // the next kill-count label message, carry the latest tileValues and damagedValue.
            _parameter["tileValues"] = tileValue;
            _parameter["damagedValue"] = overKillEnemies[i].MaxHp;

            guiObjects["Panel - Tiles"].SendMessage("ShowEnemyDamageOverKill", _parameter);
        }

        // resume time
        dpGame.IsTimeStop = false;

        yield return new WaitForSeconds(spawnTime);

        // last spawn point
        Hashtable param2 = new Hashtable();

        // order tile
        List<int> typeList = new List<int>();
        typeList.Add(overKillEnemies[overKillEnemies.Count - 1].Type);

        param2.Add("tileTypes", typeList);

        List<Point2D> pointList2 = new List<Point2D>();
        pointList2.Add(overKillPoints[overKillEnemies.Count - 1]);

        param2.Add("tilesAdded", pointList2);
        // tilesRemoved is empty; only the one tile at the last point is added.
        param2.Add("tilesRemoved", new List<List<Point2D>>());

        guiObjects["Panel - Tiles"].SendMessage("ShowBlitzTileGroup", param2);

        // count & kill
        vrpDict["Anchor - Center UI_Blitz"].SendMessage("ShowOverKillLabelDisappear", _parameter);

        // wait
        yield return new WaitForSeconds(0.1f);

        List<int> tileValue2 = new List<int>();
        tileValue2.Add(overKillEnemies[overKillEnemies.Count - 1].Hp);
        _parameter["tileValues"] = tileValue2;
        // Unlike in the loop, the last enemy reports damage as MaxHp - Hp and goes through
        // ShowEnemyDamage; for MaxHp 10 and Hp 7 that gives 3.
        _parameter["damagedValue"] = overKillEnemies[overKillEnemies.Count - 1].MaxHp - overKillEnemies[overKillEnemies.Count - 1].Hp;

        guiObjects["Panel - Tiles"].SendMessage("ShowEnemyDamage", _parameter);

        // wait
        yield return new WaitForSeconds(cleanupTime);

        //update score
        Hashtable param3 = new Hashtable();
        // preTotalScore equals totalScore and score is 0, so the wave update carries the current
        // total without adding to it.
        param3.Add("preTotalScore", dpGame.Score);
        param3.Add("totalScore", dpGame.Score);
        param3.Add("score", 0);
        ZZScene.Instance.BroadCastViewMessage("UpdateBlitzWave", param3);
    }

	public void ShowBlitzGameOver(Hashtable _parameter)
	{
		vrpDict["Anchor - Center UI_Blitz"].SendMessage("ShowBlitzGameOver", _parameter);
		vrpDict["Panel - Tiles"].SendMessage("ShowBlitzGameOver", _parameter);
		// The center UI and the tiles get the message directly, while the bottom UI is reached
		// through guiObjects with a 2.0 timing value.
		StartCoroutine(ZZExt_GameObject.SendMessage(guiObjects["Anchor - Bottom UI_Blitz"], "ShowBlitzGameOver", _parameter, 2.0f));
	}
}
