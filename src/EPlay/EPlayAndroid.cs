/*
 * Forwards game requests to an Android Java adapter as static Java method calls. Init must run
 * first. It stores the adapter in a shared static field, and while that field is null every other
 * method does nothing or returns false, "{}" or an empty string. Requests that expect a reply pass
 * no delegate to Java. They send two strings instead: the name of the component's GameObject and
 * the name of the callback's method. Three argument patterns recur: the callback is required, the
 * callback is optional and nulls are sent in its place, or the callback is being registered.
 */
using UnityEngine;

public class EPlayAndroid
{
    /// <summary>
    /// Shared adapter handle. It is null until Init assigns it, and every other method tests it
    /// before touching Java.
    /// </summary>
    public static AndroidJavaObject joEPlayAdapter = null;
    /// <summary>
    /// Each call builds a fresh adapter and overwrites the field, so only the newest instance stays
    /// referenced. The log shows the object that was created.
    /// </summary>
    public static void Init()
    {
        joEPlayAdapter = new AndroidJavaObject("com.netease.eplay.open.EPlayAdapterUnity");
        Debug.Log("eplay : " + joEPlayAdapter);
    }
    /// <summary>
    /// The account is passed through unchecked, including null. The adapter is logged before the
    /// null check, so a skipped Init shows up in the log as a null adapter.
    /// </summary>
    public static void Login(string account)
    {
        Debug.Log("eplay login : " + joEPlayAdapter);
        if (joEPlayAdapter == null) return;
        Debug.Log("eplay login complete!");
        // CallStatic runs a static method on the adapter's Java class. The instance only selects
        // the class.
        joEPlayAdapter.CallStatic("login", account);
    }
    public static void Show(int page)
    {
        if (joEPlayAdapter == null) return;
        Debug.Log("eplay show complete!");
        joEPlayAdapter.CallStatic("show", page);
    }
    public static void Dismiss()
    {
        if (joEPlayAdapter == null) return;
        joEPlayAdapter.CallStatic("dismiss");
    }
    public static bool IsEnable()
    {
        // False is also the result when Init has not run, so false alone doesn't show whether the
        // feature is off or the adapter is missing.
        if (joEPlayAdapter != null) return joEPlayAdapter.CallStatic<bool>("isEnable");
        return false;
    }
    public static bool IsActive()
    {
        if (joEPlayAdapter != null) return joEPlayAdapter.CallStatic<bool>("isActive");
        return false;
    }

    /// <summary>
    /// Required-callback pattern: if the adapter, component, callback, GameObject or method name is
    /// missing, the method returns without calling Java, so the caller gets neither a reply nor an
    /// error. Unity's overloaded == makes a destroyed component compare equal to null, so a
    /// destroyed component is skipped too.
    /// </summary>
    public static void GetFriendList(MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null || callbackMethod == null) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        // Delegate.Method gives the callback's target method. Only its name leaves C#, and the
        // delegate's target object is not used; the GameObject's name travels beside it.
        string methodName = callbackMethod.Method.Name;
        if (methodName == null) return;
        joEPlayAdapter.CallStatic("GetFriendList", gameObj.name, methodName);
    }

    /// <summary>
    /// Same rules as GetFriendList. userID goes before the two name strings in the Java argument
    /// list.
    /// </summary>
    public static void GetUserInfo(int userID, MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null || callbackMethod == null) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = callbackMethod.Method.Name;
        if (methodName == null) return;
        joEPlayAdapter.CallStatic("GetUserInfo", userID, gameObj.name, methodName);
    }

    /// <summary>
    /// Optional-callback pattern: with a component and a callback, their names are sent. If either
    /// is missing, the call still goes out with two nulls, so the info is set without naming a
    /// reply target. If both are given but the GameObject or method name is null, nothing is sent.
    /// </summary>
    public static void SetSelfInfo(string name, string photo, int sex,
                                  MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj != null && callbackMethod != null)
        {
            GameObject gameObj = obj.gameObject;
            if (gameObj != null)
            {
                string methodName = callbackMethod.Method.Name;
                if (methodName != null)
                {
                    joEPlayAdapter.CallStatic("SetSelfInfo", name, photo, sex, gameObj.name, methodName);
                }
            }
        }
        else
        {
            // Nulls fill the two name slots, so Java receives the same argument count as in the
            // branch above.
            joEPlayAdapter.CallStatic("SetSelfInfo", name, photo, sex, null, null);
        }
    }

    /// <summary>
    /// Takes no callback. After the adapter check, the arguments go to Java in the order they are
    /// declared.
    /// </summary>
    public static void ShareWithEplay(bool isSilentSend, int postType, bool needCaptureScreen,
                                      string imagePath, string content)
    {
        if (joEPlayAdapter == null) return;
        joEPlayAdapter.CallStatic("ShareWithEplay", isSilentSend, postType, needCaptureScreen, imagePath, content);
    }

    /// <summary>
    /// Registration pattern: the component is required but the callback is optional. A null
    /// callback still sends the GameObject's name, with a null method name. The Show and Dismiss
    /// setters below follow the same rule.
    /// </summary>
    public static void SetEplayNotificationCallback(MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null ) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = null;
        if (callbackMethod != null) methodName = callbackMethod.Method.Name;
        joEPlayAdapter.CallStatic("SetEplayNotificationCallback", gameObj.name, methodName);
    }

    public static void SetEplayShowCallback(MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null ) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = null;
        if (callbackMethod != null) methodName = callbackMethod.Method.Name;
        joEPlayAdapter.CallStatic("SetEplayShowCallback", gameObj.name, methodName);
    }

    public static void SetEplayDismissCallback(MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null ) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = null;
        if (callbackMethod != null) methodName = callbackMethod.Method.Name;
        joEPlayAdapter.CallStatic("SetEplayDismissCallback", gameObj.name, methodName);
    }

    /// <summary>
    /// With no adapter this returns an empty JSON object, so callers that parse the result still
    /// get valid JSON.
    /// </summary>
    public static string GetDeviceInfo()
    {
        if (joEPlayAdapter != null) return joEPlayAdapter.CallStatic<string>("GetDeviceInfo");
        return "{}";
    }
    
    /// <summary>
    /// Java receives rankID, zoneID, begin and length in that order, then the two names. The
    /// callback is required, as in GetFriendList.
    /// </summary>
    public static void GetWholeRank(int rankID, int zoneID, int begin, int length,
                MonoBehaviour obj, EPlay.Callback callbackMethod)
    {

        if (joEPlayAdapter == null) return;
        if (obj == null || callbackMethod == null) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = callbackMethod.Method.Name;
        if (methodName == null) return;
        joEPlayAdapter.CallStatic("GetWholeRank", rankID, zoneID, begin, length, gameObj.name, methodName);
    }

    /// <summary>
    /// Like GetWholeRank, but without a begin argument: only rankID, zoneID and length precede the
    /// names.
    /// </summary>
    public static void GetMyRank(int rankID, int zoneID, int length, MonoBehaviour obj,
                                                EPlay.Callback callbackMethod)
    {

        if (joEPlayAdapter == null) return;
        if (obj == null || callbackMethod == null) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = callbackMethod.Method.Name;
        if (methodName == null) return;
        joEPlayAdapter.CallStatic("GetMyRank", rankID, zoneID, length, gameObj.name, methodName);
    }

    /// <summary>
    /// Follows SetSelfInfo's pattern. The score is submitted even without a callback, with nulls in
    /// the name slots.
    /// </summary>
    public static void SetMyRankScore(int rankID, int zoneID, int score,
                            MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj != null && callbackMethod != null)
        {
            GameObject gameObj = obj.gameObject;
            if (gameObj != null)
            {
                string methodName = callbackMethod.Method.Name;
                if (methodName != null)
                {
                    joEPlayAdapter.CallStatic("SetMyRankScore", rankID, zoneID, score, gameObj.name, methodName);
                }
            }
        }
        else
        {
            joEPlayAdapter.CallStatic("SetMyRankScore", rankID, zoneID, score, null, null);
        }
    }

    /// <summary>
    /// Same optional-callback pattern. The data string is passed unchanged, and without a callback
    /// it is still sent with null names.
    /// </summary>
    public static void SaveData(string data, MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj != null && callbackMethod != null)
        {
            GameObject gameObj = obj.gameObject;
            if (gameObj != null)
            {
                string methodName = callbackMethod.Method.Name;
                if (methodName != null)
                {
                    joEPlayAdapter.CallStatic("SaveData", data, gameObj.name, methodName);
                }
            }
        }
        else
        {
            joEPlayAdapter.CallStatic("SaveData", data, null, null);
        }
    }

    /// <summary>
    /// Requires both the component and the callback, as GetFriendList does. Without them no request
    /// is made.
    /// </summary>
    public static void RestoreData(MonoBehaviour obj, EPlay.Callback callbackMethod)
    {
        if (joEPlayAdapter == null) return;
        if (obj == null || callbackMethod == null) return;
        GameObject gameObj = obj.gameObject;
        if (gameObj == null) return;
        string methodName = callbackMethod.Method.Name;
        if (methodName == null) return;
        joEPlayAdapter.CallStatic("RestoreData", gameObj.name, methodName);
    }
    /// <summary>
    /// Returns string.Empty when there is no adapter, unlike GetDeviceInfo's "{}".
    /// AccountInfo.parse turns any parse failure into null.
    /// </summary>
    public static string GetAccountInfo()
    {
        if (joEPlayAdapter != null) return joEPlayAdapter.CallStatic<string>("GetAccountInfo");
        return string.Empty;
    }
}
