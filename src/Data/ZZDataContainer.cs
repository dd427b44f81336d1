using UnityEngine;

// 게임 데이터 테이블을 담는 컴포넌트의 바탕 (표는 ZZDataContainer_163 이 가진다)
public class ZZDataContainer : MonoBehaviour
{
}

namespace solvoLix.Data
{
}
