using System;
using UnityEngine;

// 게임 상수와 서버 주소 (환경 변수 GAME_SERVER_URL, 없으면 이 기기)
public class GameDefine
{
	public static string ServerIP = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";

	public static int StaminaChargeTime = 480;
	public static int StaminaCosumeCash = 5;
	public static int ContinueCosumeCash = 5;
	public static float ContinueIncreaseTime = 10f;
	public static float ContinueIncreaseCount = 5f;
	public static int ShuffleCount = 10;
	public static float StageTime = 60f;
	public static float BlitzTileSpawnTime = 1f;
	public static int StageItemTiemBonusCost = 500;
	public static int StageItemComboBonusCost = 500;
	public static int StageItemEasyModeBonusCost = 500;
	public static int BoostItemCost = 500;
	public static int ConsumeGachaGold = 1000;
	public static int ConsumeGachaCash = 10;
	public static int ConsumeMultiGachaCash = 90;
	public static int InventoryExtendCount = 5;
	public static int InventoryExtendCost = 10;
	public static int[] CASH_PURCHASE_COUNT = { 60, 330, 700 };
	public static int[] CASH_PURCHASE_YUAN = { 6, 30, 60 };
	public static string[] CASH_PRODUCT_NAMES = { "cash60", "cash330", "cash700" };
	public static string[] CASH_PRODUCT_TITLE = { "60 Cash", "330 Cash", "700 Cash" };

	// 로그인한 유저의 ID (로그인할 때 PlayerPrefs "AID" 에 남긴다)
	public static string GetAID()
	{
		return PlayerPrefs.GetString("AID");
	}

	public static string GetAccountID()
	{
		return PlayerPrefs.GetString("AccountID");
	}

	public static string GetUID()
	{
		return GetAID();
	}

	// 로그 서버에 유저 정보를 남긴다 (로그아웃, 일시 정지 때)
	public static void UploadZenvalorUserInfo()
	{
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZenvaLorLog.P1_LogSender.SetUserInfo(GetAID(), game.UserName, game.Player.Rank);
	}
}
