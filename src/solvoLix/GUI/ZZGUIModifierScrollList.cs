using System.Collections.Generic;
using UnityEngine;
using solvoLix.ExternalLibrary;

namespace solvoLix.GUI
{
	// 스크롤 리스트: 항목을 내용(정렬 컴포넌트가 있으면 그 아래)에 넣고 가진다. Value는 스크롤 위치 (0 ~ 1)
	public class ZZGUIModifierScrollList : MonoBehaviour
	{
		public float Value;
		readonly List<GameObject> items = new List<GameObject>();

		public int Length
		{
			get
			{
				items.RemoveAll(_item => _item == null);
				return items.Count;
			}
		}

		public GameObject GetItem(int _index) { return items[_index]; }

		public void AddItem(GameObject _item)
		{
			ZZTk2dScrollListSort sort = GetComponentInChildren<ZZTk2dScrollListSort>();
			_item.transform.parent = sort == null ? transform : sort.transform;
			items.Add(_item);
		}

		public void RemoveAll()
		{
			foreach (GameObject item in items) Destroy(item);
			items.Clear();
		}
	}
}
