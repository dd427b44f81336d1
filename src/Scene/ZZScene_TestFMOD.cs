using UnityEngine;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.View;

public class ZZScene_TestFMOD : ZZScene
{
	void Start()
    {

    }

    public void OnClickTestBGM( GameObject _obj )
    {
        // BGM 플레이
        ZZFMODManager.Instance.PlayBGM("ui_cancel", true, 1f, 1f);
    }

    public void OnClickTestSE01(GameObject _obj)
    {
        // 사운드 재생 - 기본 호출
        ZZFMODManager.Instance.PlayEffect("ui_count", 0f, false, 1f);
    }

    public void OnClickTestSE02(GameObject _obj)
    {
        // 사운드 재생 - 기본 호출
        ZZFMODManager.Instance.PlayEffect("ui_click", 0f, false, 1f);
    }

    /// <summary>
    /// This loop keeps playing until OnClickTestSE04 stops it by the same "ui_count" key.
    /// </summary>
    public void OnClickTestSE03(GameObject _obj)
    {
        // 사운드 루프 재생
        ZZFMODManager.Instance.PlayEffect("ui_count", 0f, true, 1f);
    }

    /// <summary>
    /// The stop is by name, so this key must match the one OnClickTestSE03 loops.
    /// </summary>
    public void OnClickTestSE04(GameObject _obj)
    {
        // 재생 루프 중인 이펙트 정지
        ZZFMODManager.Instance.StopEffect("ui_count");
    }
}
