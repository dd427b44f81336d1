/*
 * Holds the game's data tables as serializable lists on one Unity component and hands out a single
 * shared copy through Instance. The Instance lookup first searches the loaded scenes for an
 * existing component. If none is found, it instantiates a prefab from Resources and keeps it alive
 * across scene loads. Theme tables come in pairs: a list of ZZData_Theme rows and a matching list
 * of ZZData_Stages rows.
 */
using UnityEngine;
using System.Collections.Generic;
using solvoLix.Data;

[System.Serializable]
public class ZZDataContainer_163 : ZZDataContainer
{
	/// <summary>
	/// Cached result of Instance; OnApplicationQuit clears it, so a later lookup starts over.
	/// </summary>
	static ZZDataContainer_163 instance;

	public List<ZZData_BlitzWaveTable> blitzwavetable;
	public List<ZZData_BoostItems> boostitems;
	public List<ZZData_CharacterPassive> characterpassive;
	public List<ZZData_Characters> characters;
	public List<ZZData_Quest> mainquest_stage;
	public List<ZZData_PetExp> petexp;
	public List<ZZData_Pets> pets;
	public List<ZZData_PlayerExp> playerexp;
	public List<ZZData_Reward> reward;
	/// <summary>
	/// Uses the same row type as reward but is kept as a separate table.
	/// </summary>
	public List<ZZData_Reward> rewardquest;
	public List<ZZData_ShopItem> shopitem;
	public List<ZZData_SoundTable> soundtable;
	/// <summary>
	/// Each themeNN list has a matching themeNN_stage list of board rows; the blitz and test themes
	/// follow the same pairing.
	/// </summary>
	public List<ZZData_Theme> theme01;
	public List<ZZData_Stages> theme01_stage;
	public List<ZZData_Theme> theme02;
	public List<ZZData_Stages> theme02_stage;
	public List<ZZData_Theme> theme03;
	public List<ZZData_Stages> theme03_stage;
	public List<ZZData_Theme> theme04;
	public List<ZZData_Stages> theme04_stage;
	public List<ZZData_Theme> theme05;
	public List<ZZData_Stages> theme05_stage;
	public List<ZZData_Theme> theme06;
	public List<ZZData_Stages> theme06_stage;
	public List<ZZData_Theme> theme07;
	public List<ZZData_Stages> theme07_stage;
	public List<ZZData_Theme> themeblitz;
	public List<ZZData_Stages> themeblitz_stage;
	public List<ZZData_Themes> themes;
	public List<ZZData_Theme> themetest;
	public List<ZZData_Stages> themetest_stage;
	public List<ZZData_TierRankingReward> tierrankingreward;
	public List<ZZData_Tutorial> tutorialstage;

	public static ZZDataContainer_163 Instance {
		get {
			if (instance == null) {
				// Reuses a component already present in a loaded scene before loading anything.
				instance = FindObjectOfType(typeof(ZZDataContainer_163)) as ZZDataContainer_163;

				if (instance == null) {

					GameObject prefab = Resources.Load("ZZDataContainer_163", typeof(GameObject)) as GameObject;

					// Pauses the editor, logs, and returns null, so callers get a null Instance
					// when the prefab is absent.
					if (prefab == null) {
						Debug.Break();
						Debug.LogError("not found ZZDataContainer_163.Prefab");

						return null;
					}

					GameObject obj = Instantiate(prefab) as GameObject;

					instance = obj.GetComponent<ZZDataContainer_163>();

					// Keeps the instantiated object, and with it the cached instance, alive across
					// scene loads.
					DontDestroyOnLoad(obj);
				}					
			}
			return instance;
		}
	}

	void OnApplicationQuit ()
	{
		instance = null;
	}
}
