/*
 * Runs a test scene for SDK login and a sample in-app purchase that goes through the game's web
 * server. Start sets up the network manager and the SDK and registers one product.
 * OnCompleteUniSDKLogin sends a login request. ResponseLoginPlayer stores the returned sauthVerify
 * on code 200; on any other code it sends a registration, and a successful registration repeats
 * the login. OnClickTestBilling and OnCompletePurchase both read that stored dictionary, so a
 * successful login must come first. Billing asks the server for an order id and hands it to the
 * SDK, and the purchase result is then reported back to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.Network.WebIO;
using solvoLix.Network;
using solvoLix.View;

public class ZZScene_TestUniSDK : ZZScene
{
    void Start()
    {
        // The manager gets the server address here, before any Request call below depends on it.
        ZZNetManager.instance.Init(GameDefine.ServerIP);
        
        // Every property is set before init() is called, and the product is registered only after
        // init().
        NtUniSdk.Unity3d.SdkU3d.setCallbackModule("Scene_TestUniSDK");
        NtUniSdk.Unity3d.SdkU3d.setSdk("netease");
        NtUniSdk.Unity3d.SdkU3d.setPropStr("JF_GAMEID", "YOUR_JF_GAMEID");
        NtUniSdk.Unity3d.SdkU3d.setPropStr("JF_OPEN_LOG_URL", "http://applog.game.netease.com:9990/open_log");
        NtUniSdk.Unity3d.SdkU3d.setPropStr("JF_PAY_LOG_URL", "http://applog.game.netease.com:9990/pay_log");
        NtUniSdk.Unity3d.SdkU3d.setPropStr("JF_LOG_KEY", "YOUR_JF_LOG_KEY");
        NtUniSdk.Unity3d.SdkU3d.init();
        // The same product id, the name and the numbers 1 and 10 appear again as goodsid,
        // goodsinfo, ordermoney and amount in both purchase requests, so a change here must be
        // repeated there.
        NtUniSdk.Unity3d.SdkU3d.regProduct("com.netease.h19.testcash", "test cash 1", 1, 10);
    }

    public void OnClickLogin(GameObject _obj)
    {
        // The call returns at once; nothing here waits for the login result.
        NtUniSdk.Unity3d.SdkU3d.ntLogin();
    }

    /// <summary>
    /// 인앱 테스트요청시 클릭해야될 버튼에 연결되는 메서드입니다.
    /// </summary>
    /// <param name="_obj">클릭 객체</param>
    public void OnClickTestBilling(GameObject _obj)
    {
        // 연결 테이블 세팅  
        Dictionary<string, object> l_authVerify = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SauthVerify;

        // This requires ResponseLoginPlayer to have stored SauthVerify with an "aid" entry.
        // Without it, this lookup throws a NullReferenceException or a KeyNotFoundException.
        BroadCastViewMessage("UpdateStateMsg", l_authVerify["aid"].ToString());

        string channelName = NtUniSdk.Unity3d.SdkU3d.getChannel();
        // UIN becomes "0" when it is null and, on the check below, also when it is empty, so the
        // built name never starts with a bare "@".
        string uin = ( NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") != null ? 
                       NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") : "0" );
        
        if ( uin == string.Empty ) { uin = "0"; }

        string platform = ( NtUniSdk.Unity3d.SdkU3d.getPlatform() != null ? 
                            NtUniSdk.Unity3d.SdkU3d.getPlatform () : string.Empty );
        
        // The name is uin, "@", platform, ".", channel and then the fixed suffix. For example, UIN
        // 0, an empty platform and channel c give "0@.c" followed by the suffix.
        string unum = uin + "@" + platform + "." + channelName + ".win.163.com";


        Packet.Web.REQ_ITEM_ORDER_ID reqOrderID = new Packet.Web.REQ_ITEM_ORDER_ID();

        reqOrderID.uid = GameDefine.GetAID();
        reqOrderID.gameid = "h19";
        reqOrderID.hostnum = 0;
        // pay_channel and app_channel both take the app channel.
        reqOrderID.pay_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();
        reqOrderID.app_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();
        
        reqOrderID.platform = platform;
        reqOrderID.unum = unum;
        reqOrderID.udid = NtUniSdk.Unity3d.SdkU3d.getUdid();
        // The same composed string is sent as both unum and username.
        reqOrderID.username = unum;
        
        // The cast unboxes the stored value, so it must have been stored as a boxed int; any other
        // type throws InvalidCastException.
        reqOrderID.aid = (int)l_authVerify["aid"];
        reqOrderID.userip = Network.player.ipAddress;
        reqOrderID.devname = SystemInfo.deviceModel;
        
        reqOrderID.goodsid = "com.netease.h19.testcash";
        reqOrderID.goodsinfo = "test cash 1";
        reqOrderID.goodscount = 1;
        reqOrderID.originalmoney = 1;
        reqOrderID.ordermoney = 1;
        reqOrderID.amount = 10;
        reqOrderID.currency = "CNY";
        // Here sn comes from the login's "SN" entry. OnCompletePurchase fills sn from the SDK
        // order instead.
        reqOrderID.sn = (string)l_authVerify["SN"];
        reqOrderID.appid = "YOUR_JF_GAMEID";

        // The reply is delivered to ResponseItemOrderID.
        string _json = ZZJsonProtocol.ToString(reqOrderID);

        // 서버로 보냄...          
        ZZNetManager.instance.Request(_json, reqOrderID.RestApiString(),
                new RequestComplete( ResponseItemOrderID ), 5f, true );

        // 연결 대화상자 보여줌.
        ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
    }

    /// <summary>
    /// Only transport-level success is handled here. Code 200 logs the order id, shows it in the
    /// view and passes it to ntCheckOrder. Code 401 and every other code show the
    /// invalid-connection view.
    /// </summary>
    private void ResponseItemOrderID(ZZWebRequest _req, ZZWebResponse _res)
    {
        if(_res.success == true)
        {
            Packet.Web.ACK_ITEM_ORDER_ID res_ = ZZJsonProtocol.ToObject<Packet.Web.ACK_ITEM_ORDER_ID>(_res._txt); 
            
            int Code = res_.result;
            switch (Code)
            {
                case 200: // 200 Success
                    Debug.Log("__UNISDK__ mpay order id : " + res_.orderid );

                    BroadCastViewMessage("UpdateStateMsg", res_.orderid);
                    
                    // The product id and name passed here match the ones registered in Start.
                    NtUniSdk.Unity3d.SdkU3d.ntCheckOrder("com.netease.h19.testcash", res_.orderid, "test cash 1", "test cash");
                    Debug.Log("ResponseItemOrderID succeed");

                    break;
                case 401: //Failed.
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("ResponseItemOrderID fail");
                    break;
                default:
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("unhandle ResponseItemOrderID");
                    break; 
            }
        }
    }

    /// <summary>
    /// The only caller in this class is the success branch of ResponseRegisterPlayer. It builds the
    /// login request from the SDK's current channel, UIN, platform and session.
    /// </summary>
    private void OnCompleteUniSDKLogin()
    {
        string channelName = NtUniSdk.Unity3d.SdkU3d.getChannel();
        string uin = ( NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") != null ? 
                         NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") : "0" );
        
        if ( uin == string.Empty ) { uin = "0"; }

        string platform = ( NtUniSdk.Unity3d.SdkU3d.getPlatform() != null ? 
                            NtUniSdk.Unity3d.SdkU3d.getPlatform () : string.Empty );
        
        // DEVICE_ID falls back to "0" only when it is null. Unlike UIN, an empty value is sent as
        // it is.
        string deviceid = ( NtUniSdk.Unity3d.SdkU3d.getPropStr("DEVICE_ID") != null ? 
                            NtUniSdk.Unity3d.SdkU3d.getPropStr("DEVICE_ID") : "0" );

        // This is built the same way as unum in the billing methods.
        string username = uin + "@" + platform + "." + channelName + ".win.163.com";
        

        Packet.Web.REQ_LOGIN reqLogin = new Packet.Web.REQ_LOGIN();

        reqLogin.uid = GameDefine.GetAID();
        reqLogin.gameid = "h19";
        reqLogin.hostid = "0";
        reqLogin.platform = platform;
        reqLogin.ip = Network.player.ipAddress;
        reqLogin.username = username;
        reqLogin.sessionid = NtUniSdk.Unity3d.SdkU3d.getPropStr("SESSION");   
        reqLogin.deviceid = deviceid;
        reqLogin.app_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();
        // The SDK version is looked up for the current channel name.
        reqLogin.sdk_version = NtUniSdk.Unity3d.SdkU3d.getSDKVersion( channelName );
        reqLogin.udid = NtUniSdk.Unity3d.SdkU3d.getUdid();
        reqLogin.login_channel = channelName;
        reqLogin.pay_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();

        string _json = ZZJsonProtocol.ToString(reqLogin);

        // 서버로 요청.
        ZZNetManager.instance.Request(_json, reqLogin.RestApiString(),
                new RequestComplete (ResponseLoginPlayer), 5f, true);
    }

    /// <summary>
    /// Code 200 stores sauthVerify in the global singleton, which later billing calls index by
    /// "aid" and "SN". Any other code is treated as an unregistered user and triggers registration.
    /// A transport failure only writes a log line.
    /// </summary>
    public void ResponseLoginPlayer(ZZWebRequest _req, ZZWebResponse _res)
    {
        if (_res.success == true)
        {
            Packet.Web.ACK_LOGIN res_ = ZZJsonProtocol.ToObject<Packet.Web.ACK_LOGIN>(_res._txt);

            int Code = res_.result;
            switch (Code)
            {
                case 200:
                    ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SauthVerify = res_.sauthVerify;
                    Debug.Log("login s\u200Bucceed");
                    break;
                default : //로그인 요청전이므로, 무조건 회원가입처리로
                    // Create json.
                    string platform = ( NtUniSdk.Unity3d.SdkU3d.getPlatform() != null ? NtUniSdk.Unity3d.SdkU3d.getPlatform () : string.Empty );
                    Hashtable t_dic = new Hashtable();
                    t_dic.Add( "udid", GameDefine.GetAID() );

            
                    // Packet Part..
                    Packet.Web.REQ_REGISTER reqReg = new Packet.Web.REQ_REGISTER();

                    // The registration request carries the same AID as uid, a fixed nickname and
                    // an empty push token.
                    reqReg.uid = GameDefine.GetAID();
                    reqReg.nickname = "testUser";
                    reqReg.platform = platform;
                    reqReg.pushToken = string.Empty;

                    string _json = ZZJsonProtocol.ToString(reqReg);
                    // This request names its API with a literal string, unlike the others, which
                    // use RestApiString(). The reply goes to ResponseRegisterPlayer.
                    ZZNetManager.instance.Request(_json, "RequestRegister",
                                new RequestComplete(ResponseRegisterPlayer), 5f, true);
                    Debug.Log("unhandle ResponseLoginPlayer");
                    break; 
            }
        }
        else
        {
            Debug.Log("fail connecting server..");
        }
    }

    /// <summary>
    /// Code 200 calls OnCompleteUniSDKLogin again, so the login that led here is retried now that
    /// registration is done. A transport failure is ignored here.
    /// </summary>
    public void ResponseRegisterPlayer(ZZWebRequest _req, ZZWebResponse _res)
    {
        if (_res.success == true)
        {
            Packet.Web.ACK_REGISTER res_ = ZZJsonProtocol.ToObject<Packet.Web.ACK_REGISTER>(_res._txt);
            
            int Code = res_.result;
            switch (Code)
            {
                case 200: //Success
                    OnCompleteUniSDKLogin();
                    Debug.Log("already registered");
                    break;
                // Codes 401 and 402 fall through to the default branch and show the
                // invalid-connection view.
                case 401:
                case 402:
                default: //Failed.
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("unhandle ResponseRegisterPlayer");
                    break; 
            }
        }
    }

    /// <summary>
    /// Callback when purchase finished successfully.
    /// </summary>
    /// <param name="_orderResult">
    /// The result of purchase.
    /// </param>
    public void OnCompletePurchase(NtUniSdk.Unity3d.NtOrderInfo _orderResult)
    {
        // This has the same precondition as billing: SauthVerify must already hold an int "aid".
        Dictionary<string, object> l_authVerify = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SauthVerify;

        string channelName = NtUniSdk.Unity3d.SdkU3d.getChannel();
        string uin = ( NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") != null ? 
                       NtUniSdk.Unity3d.SdkU3d.getPropStr("UIN") : "0" );
        
        if ( uin == string.Empty ) { uin = "0"; }

        string platform = ( NtUniSdk.Unity3d.SdkU3d.getPlatform() != null ? 
                            NtUniSdk.Unity3d.SdkU3d.getPlatform () : string.Empty );
        
        string unum = uin + "@" + platform + "." + channelName + ".win.163.com";

        
        // The fields mirror the order-id request, so the server receives the same buyer and
        // product data in both steps.
        Packet.Web.REQ_ITEM_PURCHASE_RESULT reqOrderID = new Packet.Web.REQ_ITEM_PURCHASE_RESULT();

        reqOrderID.uid = GameDefine.GetAID();
        reqOrderID.gameid = "h19";
        reqOrderID.hostnum = 0;
        reqOrderID.pay_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();
        reqOrderID.app_channel = NtUniSdk.Unity3d.SdkU3d.getAppChannel();
        
        reqOrderID.platform = platform;
        reqOrderID.unum = unum;
        reqOrderID.udid = NtUniSdk.Unity3d.SdkU3d.getUdid();
        reqOrderID.username = unum;
        
        reqOrderID.aid = (int)l_authVerify["aid"];
        reqOrderID.userip = Network.player.ipAddress;
        reqOrderID.devname = SystemInfo.deviceModel;

        reqOrderID.goodsid = "com.netease.h19.testcash";
        reqOrderID.goodsinfo = "test cash 1";
        reqOrderID.goodscount = 1;
        reqOrderID.originalmoney = 1;
        reqOrderID.ordermoney = 1;
        reqOrderID.amount = 10;
        reqOrderID.currency = "CNY";
        // The SDK's order id from the purchase result is sent as sn.
        reqOrderID.sn = _orderResult.orderId;
        reqOrderID.appid = "YOUR_JF_GAMEID";
        
        string _json = ZZJsonProtocol.ToString(reqOrderID);
        // The reply is delivered to ResponseItemPurchaseResult.
        ZZNetManager.instance.Request(_json, reqOrderID.RestApiString(),
                new RequestComplete( ResponseItemPurchaseResult ), 5f, true );

        // Show "Request to process" message.
        ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());   
    }

    /// <summary>
    /// Callback when an error occurs during purchase.
    /// </summary>
    /// <param name="_orderResult">
    /// The result of purchase.
    /// </param>
    public void OnFailPurchase(NtUniSdk.Unity3d.NtOrderInfo _orderResult)
    {
        // Close "Request to process" message.
        ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
    }

    

    /// <summary>
    /// Only transport-level success is handled. Code 200 logs paymoney and hides the connection
    /// view. Code 401 and every other code show the invalid-connection view instead.
    /// </summary>
    private void ResponseItemPurchaseResult(ZZWebRequest _req, ZZWebResponse _res)
    {
        if(_res.success == true)
        {
            Packet.Web.ACK_ITEM_PURCHASE_RESULT res_ = ZZJsonProtocol.ToObject<Packet.Web.ACK_ITEM_PURCHASE_RESULT>(_res._txt);
            
            int Code = res_.result;
            switch (Code)
            {
                case 200: //Success
                    Debug.Log("__UNISDK__ mpay order result : " + res_.paymoney );
                    // Close "Request to process" message.
                    ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());

                    Debug.Log("ResponseItemPurchaseResult succeed");

                    break;
                case 401: //Failed.
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("ResponseItemPurchaseResult fail");
                    break;
                default:
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("unhandle ResponseItemPurchaseResult");
                    break; 
            }
        }
    }
}
