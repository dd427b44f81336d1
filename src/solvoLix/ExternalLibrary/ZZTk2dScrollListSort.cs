using UnityEngine;

namespace solvoLix.ExternalLibrary
{
	// 스크롤 리스트의 항목(자식)을 한 줄로 늘어놓는다. 보이는 만큼만 항목을 만들고, 스크롤되면 updateScroll로 내용을 바꾼다
	public class ZZTk2dScrollListSort : MonoBehaviour
	{
		public delegate void OnScroll(int _beginIndex, int _endIndex);

		public OnScroll updateScroll;
		public float itemSize = 100f;
		public int visibleItemCount = 5;
		int contentCount;

		public void SetContentCount(int _count) { contentCount = _count; }
		public int GetVisibleItemCount() { return visibleItemCount; }

		public void Reposition()
		{
			int index = 0;
			foreach (Transform child in transform) child.localPosition = new Vector3(0f, -itemSize * index++, 0f);
		}

		public void RemoveAllItem()
		{
			foreach (Transform child in transform) Destroy(child.gameObject);
		}
	}
}
