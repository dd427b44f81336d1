using UnityEngine;

// 글자를 보여 주는 라벨의 기본 (ZZGUIModifierLabel이 이어받는다)
public class GZLabel : MonoBehaviour
{
	public virtual string Text { get; set; }
}
