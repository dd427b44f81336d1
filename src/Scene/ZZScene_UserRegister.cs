using UnityEngine;
using System.Collections;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using Packet.Web;
using NtUniSdk.Unity3d;

// 로그인 씬 (UserRegister, Title): SDK 로그인 → 서버 로그인 (처음 온 유저는 가입 후 다시 로그인)
// → 스테이지 진행 랭킹 → ModeSelect. 받은 것은 ZZDP_ReceivedServer 에 둔다.
public class ZZScene_UserRegister : ZZScene
{
	void Start()
	{
		ZZNetManager.instance.Init(GameDefine.ServerIP);
		SdkU3d.setCallbackModule(gameObject.name);
		BroadCastViewMessage("ShowTitle", new Hashtable());
		SdkU3d.ntLogin();
	}

	void OnCompleteUniSDKLogin()
	{
		PlayerPrefs.SetString("AID", SdkU3d.getPropStr("UIN"));

		REQ_LOGIN packet = new REQ_LOGIN();
		packet.uid = GameDefine.GetAID();
		packet.platform = SdkU3d.getPlatform();
		packet.sessionid = SdkU3d.getPropStr("SESSION");
		packet.deviceid = SdkU3d.getPropStr("DEVICE_ID");
		packet.udid = SdkU3d.getUdid();
		packet.login_channel = SdkU3d.getChannel();
		ZZNetManager.instance.Request(ZZJsonProtocol.ToString(packet), packet.RestApiString(), ResponseLogin, 5f, true);
	}

	void ResponseLogin(ZZWebRequest _req, ZZWebResponse _res)
	{
		ACK_LOGIN packet = ZZJsonProtocol.ToObject<ACK_LOGIN>(_res._txt);
		if (packet.result != 200)
		{
			REQ_REGISTER register = new REQ_REGISTER();
			register.uid = GameDefine.GetAID();
			register.nickname = "User" + GameDefine.GetAID();
			register.platform = SdkU3d.getPlatform();
			register.pushToken = string.Empty;
			ZZNetManager.instance.Request(ZZJsonProtocol.ToString(register), register.RestApiString(), ResponseRegister, 5f, true);
			return;
		}
		ZZDP_ReceivedServer received = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
		received.LoginPacket = packet;
		received.SauthVerify = packet.sauthVerify;
		received.SeasonInfo = packet.seasonInfo;
		received.SeasonRewardInfo = packet.seasonRewardInfo;
		received.DownloadedResource = new AssetBundle();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsGameInit = false;

		REQ_STAGE_PROGRESS progress = new REQ_STAGE_PROGRESS();
		progress.uid = GameDefine.GetAID();
		progress.count = 20;
		ZZNetManager.instance.Request(ZZJsonProtocol.ToString(progress), progress.RestApiString(), ResponseStageProgress, 5f, true);
	}

	void ResponseStageProgress(ZZWebRequest _req, ZZWebResponse _res)
	{
		ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking = ZZJsonProtocol.ToObject<ACK_STAGE_PROGRESS>(_res._txt).players;
		LoadSceneWithDelay("ModeSelect", 0f);
	}

	void ResponseRegister(ZZWebRequest _req, ZZWebResponse _res)
	{
		if (ZZJsonProtocol.ToObject<ACK_REGISTER>(_res._txt).result == 200)
			OnCompleteUniSDKLogin();
		else
			BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
	}
}
