using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Packet.Web;
using solvoLix.Definition.Type;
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
			if (child.StartsWith("Sprite")) go.AddComponent<solvoLix.GUI.ZZGUIModifierSprite>();
			if (_dress != null) _dress(go);
		}
		panel.AddComponent<T>();
		return panel;
	}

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

	[Fact]
	public void PetListFindsTheShownIconOfAPetAfterSortingAndScrollingAndEmptiesWhenNoPetIsLeft()
	{
		StartScene();
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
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
}
