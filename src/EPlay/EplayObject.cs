/*
 * Turns an EPlay reply JSON string into typed results and defines the error, opcode, sex and
 * notification constants. The EplayObject constructor reads ErrCode, OpCode and ErrMsg from the
 * top level. Only when ErrCode is NO_ERR does it read Content and fill the result field that
 * matches OpCode; every other result field keeps its default. FriendInfo, UserInfo and CRank are
 * filled from JSON by matching field names, and AccountInfo adds an Account string to UserInfo.
 * Any exception while parsing leaves ErrCode set to ERR_PARSE_FAILED and ErrMsg set to the
 * exception's message.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Built by JsonMapper from one element of a friend-list reply, with JSON keys matched to field
/// names.
/// </summary>
public class FriendInfo
{
    public int ID = 0;              //目标account id
    public String Name = null;      //名字
}

/// <summary>
/// Inherits every UserInfo field, so a single JSON object fills both the profile and Account.
/// </summary>
public class AccountInfo
    : UserInfo
{
    public string Account;
    /// <summary>
    /// Any failure returns null instead of throwing, whether the text is malformed or a value has
    /// the wrong type, so callers must check for null.
    /// </summary>
    public static AccountInfo parse(string jsonStr)
    {
        try
        {
            return JsonMapper.ToObject<AccountInfo>(jsonStr);
        }
        catch
        {
            return null;    
        }
    }
}

/// <summary>
/// Mapped by field name from Content in get-user-info and set-self-info replies. Sex is a plain
/// int; the SEX_* values are defined in EplayObject.
/// </summary>
public class UserInfo
{
    public int ID = 0;                  //account id
    public string Photo = null;         // 头像base64/http url
    public string PhotoPath = null;     // 头像本地缓存路径
    public string Name = null;          // 名字
    public int Sex;                     // 性别
    public int PostCount;     // 帖子数
    public int LikedCount;    // 收到的赞
}

/// <summary>
/// One leaderboard entry, mapped by field name from each element of a RankList array.
/// </summary>
public class CRank  {
    public string Account = null;      //account
    public string Name = null;         //名字
    public string Photo = null;        //头像
    public int Score;                   //分数
    public int Rank;                    //排名
}

public class EplayObject
{
    //============================错误码定义start===========================
    //string解析错误
    public const int ERR_PARSE_FAILED = -1;
    //no error
    public const int NO_ERR = 0;
    //本地错误码。系统不支持eplay功能,续设置开关开启。
    public const int ERR_DISABLED = 1;                
    //本地错误码。SDK没有成功初始化或最近一次初始化失败，需要重新init。
    public const int ERR_NOT_INIT = 2;                
    //本地错误码。用户没有登录eplay，需要调用Login接口进行初始化登录。
    public const int ERR_NOT_LOGIN = 3;                
    //本地错误码。当前用户eplay账号登录失败。
    public const int ERR_LOGIN_FAILED = 4;            
    //本地错误码。原始账号（非eplay账号）没有登录
    public const int ERR_USER_NOT_LOGGED = 5;
    //本地错误码。网络不可用
    public const int ERR_NETWORK_UNAVAILABLE = 10;    
    //本地错误码。网络连接不上/网络断开
    public const int ERR_CONNECT_FAILED = 11;        
    //本地错误码。请求超时
    public const int ERR_TIMEOUT = 12;                
    //本地错误码。请求发送失败
    public const int ERR_SEND_FAILED = 13;            
    //服务端错误码。账号没有在Eplay上注册
    public const int ERR_USER_NOT_EXIST = 20;        
    //服务端错误码。账号信息不合法
    public const int ERR_BAD_USER_INFO = 21;        
    //服务端错误码。账户名字含有敏感词
    public const int ERR_NAME_CONTAINS_DIRTY_WORD = 30; 
    //服务端错误码。账户名字重名
    public const int ERR_NAME_ALREADY_EXIST = 31;     
    //服务端错误码。账户名字过长
    public const int ERR_NAME_LENGTH_EXCEED_LIMIT = 32; 
    //头像不合法
    public const int ERR_PHOTO_IS_INVALID = 33;
    //服务端错误码。头像上传失败，原因不详
    public const int ERR_PHOTO_UPLOAD_FAILED = 34;    
    //头像下载失败
    public const int ERR_PHOTO_DOWNLOAD_FAILED = 35;    
    //本地错误码。deliver出现异常被catch，presenter尝试catch并且尝试解析jsonstr拿ErrCode附上，附不上则为ERR_PARSE_FAILED
    public const int ERR_EXCEPTION = 1000;
    //未知错误
    public const int ERR_UNKNOWN = 1001;
    //============================错误码定义end===========================

    //============================客户端回调内容解析===========================
	private const string KEY_OPCODE = "OpCode";
    /// <summary>
    /// Top-level keys the constructor reads from every reply. Renaming one makes every reply fail
    /// to parse.
    /// </summary>
    private const string KEY_ERRCODE = "ErrCode";
    private const string KEY_ERRMSG = "ErrMsg";
    private const string KEY_CONTENT = "Content";

    /// <summary>
    /// OpCode chooses which Content branch the constructor runs. Codes 10 and 11 have no branch, so
    /// those replies fill only the header fields.
    /// </summary>
    public const int OPCODE_GET_FRIEND_LIST = 1;   //OPCODE_GET_FRIEND_LIST回调码
    public const int OPCODE_GET_USER_INFO = 2;     //OPCODE_GET_USER_INFO回调码
    public const int OPCODE_SET_SELF_INFO = 3;     //OPCODE_SET_SELF_INFO回调码
    public const int OPCODE_EPLAY_NOTIFICATION = 4;//OPCODE_EPLAY_NOTIFICATION回调码
    public const int OPCODE_GET_WHOLE_RANK = 5;    //OPCODE_GET_WHOLE_RANK回调码
    public const int OPCODE_GET_MY_RANK = 6;       //OPCODE_GET_MY_RANK回调码
    public const int OPCODE_SET_MY_RANK_SCORE = 7; //OPCODE_SET_MY_RANK_SCORE回调码
    public const int OPCODE_SAVE_DATA = 8;         //OPCODE_SAVE_DATA回调码
    public const int OPCODE_RESTORE_DATA = 9;      //OPCODE_RESTORE_DATA回调码
    public const int OPCODE_EPLAY_SHOW = 10;       //OPCODE_EPLAY_SHOW回调码
    public const int OPCODE_EPLAY_DISMISS = 11;    //OPCODE_EPLAY_DISMISS回调码
    
    public const int SEX_DEFAULT = -1;              //默认性别
    public const int SEX_FEMALE = 0;                //女
    public const int SEX_MALE = 1;                  //男
    public const int SEX_CONFIDENTIAL = 2;          //保密

    //EPlayNotification类型
    public const int EPLAY_NOTIFICATION_NEW_FRIEND_REQUEST = 1; //好友请求
    public const int EPLAY_NOTIFICATION_NEW_REPLYS = 2;         //回帖
    
    /// <summary>
    /// Only the result field that matches OpCode is set on success. The rest stay null or 0.
    /// </summary>
    public int OpCode;                          //消息码
    public int ErrCode;                         //结果码
    public string ErrMsg;                       //错误信息
    /// <summary>
    /// Filled from Content.Ret by both the SET_MY_RANK_SCORE and the SAVE_DATA reply.
    /// </summary>
    public int Ret;                             //函数返回值
    /// <summary>
    /// Untyped lists: FriendList holds FriendInfo and RankList holds CRank, so readers must cast
    /// each element.
    /// </summary>
    public ArrayList FriendList;                //获取好友列表的结果列表
    public ArrayList RankList;                  //获取排行榜的结果列表
    public string MyAccount;                    //在GetMyRank调用时返回用户的账号
    public UserInfo User;                       //获取用户信息时返回的结果
    /// <summary>
    /// Holds Content.Type from a notification reply. It is compared against the
    /// EPLAY_NOTIFICATION_* values.
    /// </summary>
    public int EplayNotification;               //eplaysdk收到消息时返回类型
    /// <summary>
    /// Raw string taken from Content.Info in a restore reply.
    /// </summary>
    public string Data;                         //数据恢复

    //============================客户端回调内容解析end===========================

    //============================消息解析与服务器回调===========================
    public EplayObject(string jsonStr)
    {
        try
        {
            // ToObject without a type returns a JsonData tree. The keyed and indexed reads and
            // explicit casts below throw on a missing key or a wrong value type (the existing
            // comment), and that throw is how bad input reaches the catch.
            var jsonObject = JsonMapper.ToObject(jsonStr);
            ErrCode = (int)jsonObject[KEY_ERRCODE];   //非法cast或者json key不存在等会抛异常
            // OpCode is read even for error replies, so a failed request still reports which
            // operation it belonged to.
            OpCode = (int)jsonObject[KEY_OPCODE];
            ErrMsg = (string)jsonObject[KEY_ERRMSG];
            // Error replies skip Content entirely, so result fields stay at their defaults even
            // when Content is present.
            if (ErrCode == NO_ERR)
            {
                var content = jsonObject[KEY_CONTENT];
                switch (OpCode)
                {
                    case OPCODE_GET_FRIEND_LIST:
                        {
                            FriendList = new ArrayList();
                            // Here Content itself is the array. Each element is re-serialized with
                            // ToJson and mapped into FriendInfo. If one element fails, FriendList
                            // keeps the elements already added while ErrCode becomes
                            // ERR_PARSE_FAILED.
                            for (int i = 0; i < content.Count; i++)
                            {
                                string info = content[i].ToJson();
                                var fir = JsonMapper.ToObject<FriendInfo>(info);
                                FriendList.Add(fir);
                            }
                        }
                        break;
                    case OPCODE_GET_USER_INFO:
                        {
                            string info = content.ToJson();
                            User = JsonMapper.ToObject<UserInfo>(info);
                        }
                        break;
                    case OPCODE_SET_SELF_INFO:
                        {
                            string info = content.ToJson();
                            User = JsonMapper.ToObject<UserInfo>(info);
                        }
                        break;
                    case OPCODE_EPLAY_NOTIFICATION:
                        {
                            // Content must be an object whose Type value is an int.
                            EplayNotification = (int)content["Type"];
                        }
                        break;
                    case OPCODE_GET_WHOLE_RANK:
                        {
                            // Unlike the friend list, Content here is an object, and the array
                            // sits under its RankList key.
                            var rankList = content["RankList"];
                            RankList = new ArrayList();
                            for (int i = 0; i < rankList.Count; i++)
                            {
                                string info = rankList[i].ToJson();
                                var rank = JsonMapper.ToObject<CRank>(info);
                                RankList.Add(rank);
                            }
                        }
                        break;
                    case OPCODE_GET_MY_RANK:
                        {
                            // Account is read before the list, so MyAccount stays set if a later
                            // rank element fails.
                            MyAccount = (string)content["Account"];
                            var rankList = content["RankList"];
                            RankList = new ArrayList();
                            for (int i = 0; i < rankList.Count; i++)
                            {
                                string info = rankList[i].ToJson();
                                var rank = JsonMapper.ToObject<CRank>(info);
                                RankList.Add(rank);
                            }
                        }
                        break;
                    case OPCODE_SET_MY_RANK_SCORE:
                        {
                            // Content.Ret must be an int, or the reply falls to the catch.
                            Ret = (int)content["Ret"];
                        }
                        break;
                    case OPCODE_SAVE_DATA:
                        {
                            Ret = (int)content["Ret"];
                        }
                        break;
                    case OPCODE_RESTORE_DATA:
                        {
                            // The restored payload comes back under the Info key, not under a key
                            // named Data.
                            Data = (string)content["Info"];
                        }
                        break;
                    // Opcodes without a branch, including EPLAY_SHOW and EPLAY_DISMISS, keep only
                    // the header fields.
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // This overwrites any ErrCode already read, including a server error. For example,
            // {"ErrCode":20,"OpCode":2} first sets ErrCode to 20, then the missing ErrMsg key
            // throws, leaving ErrCode at -1 and OpCode at 2.
            ErrCode = ERR_PARSE_FAILED;
            ErrMsg = ex.Message;
        }
    }
    //============================消息解析与服务器回调end===========================
}
