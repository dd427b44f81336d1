/*
 * Unity component whose public static methods each forward to EPlayAndroid. They cover the
 * overlay, login, friend and user info, rankings, save and restore. Awake initializes EPlayAndroid
 * when the component loads and keeps its object across scene loads. Screen-capture sharing is
 * split across phases of the frame: ShareWithEplay sets a static flag, and LateUpdate then takes
 * the screenshot.
 */
using UnityEngine;

public class EPlay : MonoBehaviour
{
	#region android api

	/// <summary>
	/// Result handler that receives a single string.
	/// </summary>
	public delegate void Callback(string s);
	/// <summary>
	/// Set by ShareWithEplay and cleared by LateUpdate after one capture. It is static so the
	/// static share call can signal the component's frame loop.
	/// </summary>
	static bool mNeedCaptureScreen = false;

	/// <summary>
	/// Runs once when the component loads: it initializes EPlayAndroid and keeps this object across
	/// scene loads.
	/// </summary>
	public void Awake()
	{
		EPlayAndroid.Init();
		DontDestroyOnLoad(gameObject);
	}

	public static void Show(int page)
	{
		EPlayAndroid.Show(page);
	}

	public static void Dismiss()
	{
		EPlayAndroid.Dismiss();
	}	

	public static bool IsEnable()
	{
		return EPlayAndroid.IsEnable();
	}

	public static bool IsActive()
	{
		return EPlayAndroid.IsActive();
	}

	public static void Login(string account)
	{
		EPlayAndroid.Login(account);
	}

	/// <summary>
	/// The MonoBehaviour and Callback pair is passed through unchanged to EPlayAndroid, as in the
	/// other callback-taking calls.
	/// </summary>
	public static void GetFriendList(MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.GetFriendList(obj, callbackMethod);
	}

	public static void GetUserInfo(int userID, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.GetUserInfo(userID, obj, callbackMethod);
	}

	public static void SetSelfInfo(string name, string photo, int sex, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SetSelfInfo(name, photo, sex, obj, callbackMethod);
	}
	
	/// <summary>
	/// When needCaptureScreen is set, imagePath is replaced with a fixed file under
	/// persistentDataPath, and any older copy is deleted first.
	/// </summary>
	public static void ShareWithEplay(bool isSilentSend, int postType, bool needCaptureScreen, string imagePath, string content, MonoBehaviour obj, Callback callbackMethod)
	{
		if (needCaptureScreen) {
			imagePath = Application.persistentDataPath + "/EPlay_screenshot.png";
			if (System.IO.File.Exists(imagePath)) {
				System.IO.File.Delete(imagePath);
			}
			mNeedCaptureScreen = true;
		}
		// EPlayAndroid is called in this frame; the screenshot itself is requested later, in
		// LateUpdate.
		EPlayAndroid.ShareWithEplay(isSilentSend, postType, needCaptureScreen, imagePath, content);
	}

	public static void SetEplayNotificationCallback(MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SetEplayNotificationCallback(obj, callbackMethod);
	}

	public static void SetEplayShowCallback(MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SetEplayShowCallback(obj, callbackMethod);
	}

	public static void SetEplayDismissCallback(MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SetEplayDismissCallback(obj, callbackMethod);
	}

	public static string GetDeviceInfo()
	{
		return EPlayAndroid.GetDeviceInfo();
	}
	
	//---- for rank
	public static void GetWholeRank(int rankID, int zoneID, int begin, int length, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.GetWholeRank(rankID, zoneID, begin, length, obj, callbackMethod);
	}
	
	public static void GetMyRank(int rankID, int zoneID, int length, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.GetMyRank(rankID, zoneID, length, obj, callbackMethod);
	}
	
	public static void SetMyRankScore(int rankID, int zoneID, int score, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SetMyRankScore(rankID, zoneID, score, obj, callbackMethod);
	}
	
	//-- for save/restore
	public static void SaveData(string data, MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.SaveData(data, obj, callbackMethod);
	}
	
	public static void RestoreData(MonoBehaviour obj, Callback callbackMethod)
	{
		EPlayAndroid.RestoreData(obj, callbackMethod);
	}

	public static string GetAccountInfo()
	{
		return EPlayAndroid.GetAccountInfo();
	}
	#endregion

	public void LateUpdate()
	{
		// Clearing the flag right after the request takes at most one screenshot per share call.
		if (mNeedCaptureScreen) {
			string fileName = "EPlay_screenshot.png";
			// Uses the bare file name that ShareWithEplay removed from persistentDataPath
			// beforehand.
			Application.CaptureScreenshot(fileName);
			mNeedCaptureScreen = false;
		}
	}
}
