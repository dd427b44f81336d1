using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using Packet.Web;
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

	static GameObject Panel<T>(params string[] _children) where T : Component
	{
		GameObject panel = new GameObject("Panel");
		foreach (string child in _children)
		{
			GameObject go = new GameObject(child);
			go.transform.parent = panel.transform;
			if (child.StartsWith("Label")) go.AddComponent<solvoLix.GUI.ZZGUIModifierLabel>();
		}
		panel.AddComponent<T>();
		return panel;
	}

	// A view's own field, for what its prefabs (not shipped) would hold.
	static FieldInfo Field<T>(string _name) { return typeof(T).GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance); }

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
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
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
}
