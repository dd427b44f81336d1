using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using Packet.Web;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;
using Xunit;

public class ViewTests
{
	class Handler : MonoBehaviour
	{
		public List<float> values = new List<float>();
		void OnClickGiftGet(int _index) { values.Add(_index); }
		void OnValue(float _value) { values.Add(_value); }
	}

	class Medal : MonoBehaviour
	{
		public int kickOuts;
		void UpdateMedal(Hashtable _parameter) { }
		void ShowMedalKickOut(Hashtable _parameter) { kickOuts++; }
	}

	static Handler StartScene()
	{
		PlayerLoop.Reset();
		GameObject scene = new GameObject("Scene_Test");
		scene.AddComponent<ZZScene>();
		return scene.AddComponent<Handler>();
	}

	static GameObject Panel<T>(params string[] _children) where T : Component { return Panel<T>(null, _children); }

	// _dress gives a child more GUI components before the view collects them
	static GameObject Panel<T>(System.Action<GameObject> _dress, params string[] _children) where T : Component
	{
		GameObject panel = new GameObject("Panel");
		foreach (string child in _children)
		{
			GameObject go = new GameObject(child);
			go.transform.parent = panel.transform;
			if (child.StartsWith("Label")) go.AddComponent<solvoLix.GUI.ZZGUIModifierLabel>();
			if (child.StartsWith("FX") || child.StartsWith("Skel")) go.AddComponent<solvoLix.GUI.ZZGUIModifierSkeletonAnimator>();
			if (child.StartsWith("Button")) go.AddComponent<BoxCollider>();
			if (child == "ScrollableArea") go.AddComponent<solvoLix.GUI.ZZGUIModifierScrollList>();
			if (child.StartsWith("Sprite")) go.AddComponent<solvoLix.GUI.ZZGUIModifierSprite>();
			if (_dress != null) _dress(go);
		}
		panel.AddComponent<T>();
		return panel;
	}

	// A view's own field, for what its prefabs (not shipped) would hold.
	static FieldInfo Field<T>(string _name) { return typeof(T).GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance); }

	// A prefab that Resources.Load finds in the output folder: { "ComponentTypeName": {} }, or none.
	static void Prefab(string _name, string _json = "{}")
	{
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", _name + ".prefab"), _json);
	}

	static ZZDP_Game Game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// A skeleton that keeps the asset it was last given
	class Skeleton : solvoLix.GUI.ZZGUIModifierSkeletonAnimator
	{
		public string asset;
		public override void SetSkeletonAsset(string _name) { asset = _name; }
	}

	static GameObject PetIcon()
	{
		GameObject icon = Panel<ZZVRP_PetPortraitIcon>("Sprite - BG", "Sprite - AttrIcon", "Sprite - Portrait", "Label - Name", "Label - Lv", "Label - LvValue",
			"Sprite - Equipmented", "Panel - Number", "Label - Number");
		icon.AddComponent<ZZViewSender>();
		icon.AddComponent<BoxCollider>();
		return icon;
	}

	[Fact]
	public void BroadcastCallsOnlyTheMethodsTheReceiverDeclares()
	{
		StartScene();
		Transform panel = Panel<ZZVRP_CenterUI_BlitzMenu>("Panel - BlitzInformation", "Panel - BlitzReady", "Panel - CharacterInfo").transform;
		ZZScene.Instance.BroadCastViewMessage("ShowBlitzReady", new Hashtable());
		Assert.True(panel.Find("Panel - BlitzReady").gameObject.activeSelf);
		Assert.False(panel.Find("Panel - BlitzInformation").gameObject.activeSelf);
		ZZScene.Instance.BroadCastViewMessage("HideCharacterInfo", new Hashtable());
		Assert.True(panel.Find("Panel - CharacterInfo").gameObject.activeSelf);
	}

	[Fact]
	public void ButtonSendsItsHandlerWithTheIndexItsItemSet()
	{
		Handler handler = StartScene();
		GameObject item = Panel<ZZVRP_GiftItem>("Label - Message", "Label - Value", "Button - Get");
		GameObject button = item.transform.Find("Button - Get").gameObject;
		tk2dUIItem press = button.AddComponent<tk2dUIItem>();
		button.AddComponent<solvoLix.GUI.ZZTk2dGUIEventSenderButtonClick>();
		button.AddComponent<ZZViewSender>().functionName = "OnClickGiftGet";
		item.GetComponent<ZZVRP_GiftItem>().UpdateGiftItem(new GIFT_INFO { message = "Gold", value = 1500 }, 3);
		PlayerLoop.Step(Scenes.Frame);
		press.Press();
		Assert.Equal(new List<float> { 3 }, handler.values);
		Assert.Equal("1,500", item.GetComponent<ZZVRP_GiftItem>().labels["Label - Value"].Text);
	}

	// A board tile as its prefab holds it: the sprites a shuffle shows, its collider and animation.
	static GameObject BoardTile()
	{
		GameObject tile = new GameObject("Panel - Tile");
		foreach (string child in new[] { "Sprite - BG", "Sprite - FlashTile", "Sprite - BG Glow" })
		{
			GameObject go = new GameObject(child);
			go.transform.parent = tile.transform;
			go.AddComponent<ZZGUIModifierSprite>();
			go.AddComponent<ZZGUIModifierSpriteAnimator>();
		}
		tile.AddComponent<BoxCollider>();
		tile.AddComponent<Animation>();
		tile.AddComponent<ZZVRP_Tile>();
		return tile;
	}

	[Fact]
	public void ShuffleShowsAConcentrationBoardAsItsCreationDoesAndPassesCellsWithoutATile()
	{
		StartScene();
		ZZDP_Game game = Game;
		game.Init();
		game.IsStageMode = true;
		game.LoadTheme(1);
		game.CurrentStageIndex = 0;
		game.GetCurrentStage().Rule = StageRule.Rule_Concentration_Count;
		game.GetCurrentStage().LoadCurrentStage();
		List<List<GameObject>> board = game.GetCurrentStage().Tiles.TileTable.Select(_row => _row.Select(_tile => _tile.Type == ZZDP_Stage.EmptyTile ? null : BoardTile()).ToList()).ToList();
		List<GameObject> tiles = board.SelectMany(_row => _row).Where(_tile => _tile != null).ToList();
		List<GameObject> first = board.First(_row => _row.Contains(tiles[0]));
		first[first.IndexOf(tiles[0])] = null;	// as CreateTiles leaves a large enemy's other cells
		ZZVRP_Tiles view = Panel<ZZVRP_Tiles>("Panel - InputBlock").GetComponent<ZZVRP_Tiles>();
		typeof(ZZVRP_Tiles).GetField("tileObjects", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, board);
		view.ShowTileShuffle(new Hashtable());
		FieldInfo tileType = typeof(ZZVRP_Tile).GetField("tileType", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.All(tiles.Skip(1), _tile => Assert.Equal((int)TileType.Ghost, tileType.GetValue(_tile.GetComponent<ZZVRP_Tile>())));
	}

	[Fact]
	public void SkeletonAnimatorFindsItsSkeletonOnAnyFirstCall()
	{
		StartScene();
		System.Func<ZZTk2dGUIModifierSkeletonAnimator> fresh = () =>
		{
			GameObject go = new GameObject("Skel");
			go.AddComponent<SkeletonAnimation>();
			return go.AddComponent<ZZTk2dGUIModifierSkeletonAnimator>();
		};
		Assert.False(fresh().IsPlaying());
		Assert.True(fresh().ContainAnimation("Idle"));
		ZZTk2dGUIModifierSkeletonAnimator animator = fresh();
		animator.PlayQueue("Idle", true, 0.5f);
		Assert.Equal("Idle", animator.AnimationName);
		Assert.Equal(0.5f, animator.GetComponent<SkeletonAnimation>().timeScale);
	}

	[Fact]
	public void PetListFindsTheShownIconOfAPetAfterSortingAndScrollingAndEmptiesWhenNoPetIsLeft()
	{
		StartScene();
		ZZDP_Game game = Game;
		game.Player = new ZZDP_Player();
		for (int uid = 1; uid <= 8; uid++) game.Player.AddPetDataFromServer(new CHARACTER_ELEMENT { uid = uid, id = 3, level = 1 }).Color = ElementType.Fire;
		game.FilterButtonStates.Clear();
		game.SelectedCharaGachaDPPetList.Clear();
		game.PetIconPressedPosition = new Point2D(-1, -1);
		PlayerPrefs.SetString("PetSortOrder", "Attain");	// the newest pet first: uids 8 to 1
		ZZVRP_PetList list = Panel<ZZVRP_PetList>(_go => { if (_go.name == "ScrollableArea") { _go.AddComponent<solvoLix.GUI.ZZGUIModifierScrollList>(); _go.AddComponent<solvoLix.ExternalLibrary.ZZTk2dScrollListSort>(); } },
			"ScrollableArea", "Sprite - Attr_Fire").GetComponent<ZZVRP_PetList>();
		using (new Scenes.Log()) list.SendMessage("CreatePetListIcon", "OnClickPetPortraitIcon");	// no icon prefab ships: the icons are placed here
		GameObject[] icons = new GameObject[5];
		for (int i = 0; i < icons.Length; i++)
		{
			list.scrollLists["ScrollableArea"].AddItem(icons[i] = PetIcon());
			icons[i].transform.position = new Vector3(100f * (i + 1), 0f, 0f);
		}

		// scrolled to uids 5 to 1: pressing uid 4 (the player's fourth pet) keeps the second icon's place
		list.CharacterFilterOnScroll(3, 7);
		ZZScene.Instance.BroadCastViewMessage("StorePetListPosition", new Hashtable { { "index", 3 } });
		Assert.Equal(new Point2D(200, 0), game.PetIconPressedPosition);

		// uid 3 selected, scrolled back to the top, uid 8 selected second; deselecting uid 3, now out of sight, makes uid 8 the first
		game.SelectedCharaGachaDPPetList.Add(game.Player.HasPets[2]);
		ZZScene.Instance.BroadCastViewMessage("ShowSelectedCharaGachaCharacter", 2);
		list.CharacterFilterOnScroll(0, 4);
		game.SelectedCharaGachaDPPetList.Add(game.Player.HasPets[7]);
		ZZScene.Instance.BroadCastViewMessage("ShowSelectedCharaGachaCharacter", 7);
		Assert.Equal("2", icons[0].GetComponent<ZZVRP_PetPortraitIcon>().labels["Label - Number"].Text);
		game.SelectedCharaGachaDPPetList.Remove(game.Player.HasPets[2]);
		ZZScene.Instance.BroadCastViewMessage("HideSelectedCharaGachaCharacter", 2);
		Assert.Equal("1", icons[0].GetComponent<ZZVRP_PetPortraitIcon>().labels["Label - Number"].Text);

		// switching Fire off leaves no pet: the icons go
		ZZScene.Instance.BroadCastViewMessage("ShowCharacterListFilter", new Hashtable { { "element", (int)ElementType.Fire } });
		PlayerLoop.Step(Scenes.Frame);
		Assert.All(icons, _icon => Assert.True(_icon == null));
	}

	[Fact]
	public void MultiGachaFlowerShowsTheBestPetsGradeAfterAHigherPull()
	{
		StartScene();
		GameObject panel = Panel<ZZVRP_CharacterGacha>(_go => { if (_go.name.StartsWith("Sprite - Gacha")) _go.AddComponent<Skeleton>(); },
			"Button - GoldGacha", "Button - CashGacha", "Button - CharaGacha", "Button - Close", "Sprite - GachaBG", "Sprite - GachaFlower", "Sprite - GatchaCash");
		Skeleton flower = panel.transform.Find("Sprite - GachaFlower").GetComponent<Skeleton>();
		ZZScene.Instance.BroadCastViewMessage("ShowCashGacha", new Hashtable { { "gachaChrRes", "Lingling_R3" }, { "gachaChrGrade", 3 } });
		Assert.Equal("Scene_Gatcha_Flower3", flower.asset);
		ZZScene.Instance.BroadCastViewMessage("ShowMultiCashGacha", new Hashtable { { "gatchaChrs", new List<ZZDP_Pet> { new ZZDP_Pet(3), new ZZDP_Pet(6) } } });	// grades 1 and 2
		Assert.Equal("Scene_Gatcha_Flower2", flower.asset);
	}

	[Fact]
	public void HOTweenMovesItsTargetWithEaseDelayYoyoAndOnComplete()
	{
		StartScene();
		Transform target = new GameObject("Target").transform;
		bool completed = false;
		HOTween.To(target, 1f, new TweenParms().Prop("localPosition", new Vector3(10f, 0f, 0f)).Ease(EaseType.EaseInQuad)
			.Delay(0.5f).Loops(2, LoopType.Yoyo).OnComplete(() => completed = true));
		Scenes.Run(0.45f);
		Assert.Equal(0f, target.localPosition.x);
		Scenes.Run(0.5f);
		Assert.InRange(target.localPosition.x, 2f, 3f);
		Scenes.Run(0.5f);
		Assert.InRange(target.localPosition.x, 9f, 10f);
		Assert.False(completed);
		Scenes.Run(1.1f);
		Assert.True(completed);
		Assert.Equal(0f, target.localPosition.x);
	}

	[Fact]
	public void TweenerValueToSendsEachFrameUpToTheEndValue()
	{
		Handler handler = StartScene();
		ZZTweener.ValueTo(handler.gameObject, 100f, 200f, 1f, "OnValue", 0.5f);
		Scenes.Run(0.45f);
		Assert.Empty(handler.values);
		Scenes.Run(1.2f);
		Assert.InRange(handler.values.Count, 28, 32);
		Assert.True(handler.values.TrueForAll(_v => _v >= 100f && _v <= 200f));
		Assert.Equal(200f, handler.values[handler.values.Count - 1]);
		for (int i = 1; i < handler.values.Count; i++) Assert.True(handler.values[i] > handler.values[i - 1]);
	}

	[Fact]
	public void BackgroundWithAHowlStillStartsTheMoonOverTheStageTime()
	{
		StartScene();
		Transform panel = Panel<ZZVRP_BG>("Sprite - Howl_B", "Panel - Moon", "Sprite - BG").transform;
		panel.GetComponent<ZZVRP_BG>().ShowBG(new Hashtable { { "currentTime", 6f } });
		Scenes.Run(1f);
		Assert.InRange(panel.Find("Panel - Moon").localEulerAngles.z, 8f, 12f);
	}

	[Fact]
	public void FeverTweenFillsTheFewerChargeIconsThereAre()
	{
		StartScene();
		GameObject panel = Panel<ZZVRP_BottomUI>("Panel - FeverGauge");
		GameObject icon = new GameObject("Panel - FeverGaugeItem");
		new GameObject("Sprite - FeverGaugeItem").transform.parent = icon.transform;
		Field<ZZVRP_BottomUI>("feverIconPrefab").SetValue(panel.GetComponent<ZZVRP_BottomUI>(), icon);
		Field<ZZVRP_BottomUI>("feverGaugePanel").SetValue(panel.GetComponent<ZZVRP_BottomUI>(), panel.transform.Find("Panel - FeverGauge").gameObject);
		panel.SendMessage("ShowFeverChargeIcons", 2);
		panel.GetComponent<ZZVRP_BottomUI>().ShowFeverSkillFever(new Hashtable { { "feverTime", 2f } });
		Scenes.Run(1.2f);
		Transform gauge = panel.transform.Find("Panel - FeverGauge");
		Assert.Equal(2, gauge.childCount);
		foreach (Transform item in gauge) Assert.True(item.Find("Sprite - FeverGaugeItem").gameObject.activeSelf);
	}

	[Fact]
	public void ResultRaceKicksOutAPassedMedalOnce()
	{
		StartScene();
		ZZVRP_ResultRace race = Panel<ZZVRP_ResultRace>().GetComponent<ZZVRP_ResultRace>();
		GameObject medal = Panel<Medal>("Label - Rank");
		medal.transform.Find("Label - Rank").GetComponent<solvoLix.GUI.ZZGUIModifierLabel>().Text = "2";
		Field<ZZVRP_ResultRace>("playerMedalObj").SetValue(race, Panel<Medal>());
		((List<GameObject>)Field<ZZVRP_ResultRace>("medalList").GetValue(race)).Add(medal);
		Scenes.Run(0.5f);
		Assert.Equal(1, medal.GetComponent<Medal>().kickOuts);
	}

	[Fact]
	public void StageMenuPanelsShowTheirBackButtonAgainAfterItVanished()
	{
		StartScene();
		ZZVRP_StageGift gift = Panel<ZZVRP_StageGift>("FX - ButtonClose", "FX - ButtonBack").GetComponent<ZZVRP_StageGift>();
		ZZVRP_StageFriend friend = Panel<ZZVRP_StageFriend>("FX - ButtonClose", "FX - ButtonBack").GetComponent<ZZVRP_StageFriend>();
		ZZScene.Instance.BroadCastViewMessage("StageGiftBack", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("StageFriendBack", new Hashtable());
		gift.ShowCloseBackButtons();
		friend.ShowCloseBackButtons();
		Scenes.Run(2f);
		Assert.Equal("Idle", gift.skelAnimators["FX - ButtonBack"].AnimationName);
		Assert.Equal("Idle", friend.skelAnimators["FX - ButtonBack"].AnimationName);
	}

	[Fact]
	public void ScrolledTireRankingRowsShowTheTireRanking()
	{
		StartScene();
		ZZDP_ReceivedServer received = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
		received.InfinityRanking = new ACK_INFINITE_RANKING { rankings = new[] { new INFINITE_INFO { uid = "season0" }, new INFINITE_INFO { uid = "season1" } } };
		received.InfinityTireRanking = new ACK_INFINITE_RANKING { rankings = new[] { new INFINITE_INFO { uid = "tier0" }, new INFINITE_INFO { uid = "tier1" } } };
		ZZVRP_StageRanking ranking = Panel<ZZVRP_StageRanking>("Label - Subtitle", "ScrollableArea", "Panel - BlitzRanking").GetComponent<ZZVRP_StageRanking>();
		GameObject sort = new GameObject("Sort");
		sort.transform.parent = ranking.scrollLists["ScrollableArea"].transform;
		sort.AddComponent<solvoLix.ExternalLibrary.ZZTk2dScrollListSort>().visibleItemCount = 0;
		ranking.UpdateBlitzTireRankingList();
		List<ZZVRP_MainMenuRank> rows = new List<ZZVRP_MainMenuRank>();
		for (int i = 0; i < 2; i++)
		{
			rows.Add(Panel<ZZVRP_MainMenuRank>("Label - Rank", "Label - Name", "Label - Score", "Sprite - Flash").GetComponent<ZZVRP_MainMenuRank>());
			ranking.scrollLists["ScrollableArea"].AddItem(rows[i].gameObject);
		}
		ranking.BlitzRankingOnScroll(0, 1);
		Assert.Equal("tier0", rows[0].labels["Label - Name"].Text);
		Assert.Equal("tier1", rows[1].labels["Label - Name"].Text);
	}

	[Fact]
	public void StageStartMenuSkipsARankWithoutLeaderAndHidesTheKeyObjectiveOfAStageWithoutKeys()
	{
		StartScene();
		Prefab("Panel - StageUserProfile");
		ZZVRP_StageStartMenu menu = Panel<ZZVRP_StageStartMenu>("Panel - RankMe", "Panel - RankTop3", "Panel - RankMeBG", "Panel - RankTop3BG",
			"Sprite - Clock", "Sprite - Turn", "Label - Count", "Panel - ObjectiveNormal", "Panel - ObjectiveKey", "Label - Clear", "Label - All").GetComponent<ZZVRP_StageStartMenu>();
		menu.InitRankList(new Hashtable { { "rankList", new List<STAGE_RANKING_ELEMENT> { new STAGE_RANKING_ELEMENT { uid = "gone" } } },
			{ "leaderInfos", new List<LEADER_INFO_ELEMENT>() } });
		Scenes.Run(Scenes.Frame);
		Assert.Equal(0, menu.guiObjects["Panel - RankTop3"].transform.childCount);

		Game.IsStageMode = false;
		Game.BlitzStage.KeyTilesCount = 1;
		menu.ShowGameObjective(null);
		Game.BlitzStage.KeyTilesCount = 0;
		menu.ShowGameObjective(null);
		Game.IsStageMode = true;
		Assert.False(menu.guiObjects["Panel - ObjectiveKey"].activeSelf);
		Assert.True(menu.guiObjects["Panel - ObjectiveNormal"].activeSelf);
	}

	[Fact]
	public void ShopUnmasksItemsOnceCashIsEnough()
	{
		StartScene();
		List<string> names = new List<string> { "Sprite - InvenItemMask", "Button - BuyInvenItem", "Button - ShopItem_Inven", "Sprite - CashIcon", "Sprite - GoldIcon",
			"Group - Gold Scroll List", "Group - Cash Scroll List" };
		for (int i = 1; i <= 4; i++) names.AddRange(new[] { "Sprite - GoldItem" + i + "Mask", "Button - BuyGoldItem" + i, "Button - ShopItem_0" + i });
		foreach (string tab in new[] { "CashTab_P", "CashTab_N", "GoldTab_P", "GoldTab_N" }) names.AddRange(new[] { "Sprite - " + tab, "Label - " + tab });
		ZZVRP_StageShop shop = Panel<ZZVRP_StageShop>(names.ToArray()).GetComponent<ZZVRP_StageShop>();
		foreach (bool cashTab in new[] { false, true })
		{
			Game.Cash = 0;
			if (cashTab) shop.ShowCashShopPanel(null); else shop.ShowGoldShopPanel(null);
			Assert.False(shop.guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled);
			Game.Cash = 30;
			shop.UpdateShopPanel(null);
			Assert.False(shop.guiObjects["Sprite - InvenItemMask"].activeSelf);
			Assert.True(shop.guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled);
		}
		Assert.False(shop.guiObjects["Sprite - GoldItem4Mask"].activeSelf);
		Assert.True(shop.guiObjects["Button - BuyGoldItem4"].GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void BlockedStageStaysUnselectable()
	{
		StartScene();
		ZZVRP_StageSelectItem item = Panel<ZZVRP_StageSelectItem>("Button - StageSelectItem", "Label - StageName", "Sprite - Underconstruction", "Skel - BG")
			.GetComponent<ZZVRP_StageSelectItem>();
		item.UpdateStageItem(new Hashtable { { "stageIndex", 3 }, { "stageGrade", StageGrade.NotEntered }, { "isBlock", true } });
		Assert.False(item.guiObjects["Button - StageSelectItem"].GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void StageListOpensAtTheLastStageOnceAllAreCleared()
	{
		StartScene();
		Prefab("Panel - StageSelectItem");
		Prefab("Panel - ThemeLock");
		ZZVRP_StageSelectList list = Panel<ZZVRP_StageSelectList>("ScrollableArea", "Content").GetComponent<ZZVRP_StageSelectList>();
		GameObject area = list.guiObjects["ScrollableArea"];
		area.AddComponent<tk2dUIScrollableArea>();
		GameObject sort = new GameObject("Sort");
		sort.transform.parent = area.transform;
		sort.AddComponent<solvoLix.ExternalLibrary.ZZTk2dScrollListSort>();
		list.bgLeft = list.bgRight = list.bgUp = list.bgBottom = list.bgScroll = area.AddComponent<Animation>();
		list.bgNextLeft = list.bgNextRight = list.bgNextUp = list.bgNextBottom = list.bgScroll;
		ZZDP_Themes themes = Game.Themes;
		Game.Themes = new ZZDP_Themes();
		Game.Themes.AllStageList[0].Grade = StageGrade.Three;
		Game.IsNextStageOpen = false;
		Game.LastSelectStageIndex = -1;
		try
		{
			list.ShowStageSelectList(new Hashtable { { "themeList", new List<List<Hashtable>> { new List<Hashtable> { new Hashtable() } } } });
		}
		finally { Game.Themes = themes; }
	}

	[Fact]
	public void EachRankingUpdateKeepsOneRowOfArrows()
	{
		StartScene();
		Prefab("Skel - RankArrowBG", "{ \"ZZGUIModifierSkeletonAnimator\": {} }");
		ZZVRP_StageUserRankingList list = Panel<ZZVRP_StageUserRankingList>("ScrollableArea", "Panel - RankArrowBG").GetComponent<ZZVRP_StageUserRankingList>();
		for (int i = 0; i < 2; i++)
		{
			list.UpdateUserRanking(new Hashtable { { "rankingList", new List<Hashtable>() } });
			Scenes.Run(0.5f);
		}
		Assert.Equal(61, list.guiObjects["Panel - RankArrowBG"].transform.childCount);
	}
}
