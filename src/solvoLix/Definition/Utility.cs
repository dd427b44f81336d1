using UnityEngine;

namespace solvoLix.Definition
{
	public static class Utility
	{
		// Resources의 프리팹을 같은 이름으로 만들어 부모 아래에 둔다
		public static void InstantiateWithName(string _name, Vector3 _localPosition, Transform _parent)
		{
			GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(_name));
			go.name = _name;
			go.transform.parent = _parent;
			go.transform.localPosition = _localPosition;
		}

		public static void Swap<T>(ref T _a, ref T _b)
		{
			T temp = _a;
			_a = _b;
			_b = temp;
		}

		// 시작점, 거리 * _height 만큼 위로 올린 중간점, 끝점: 곡선 경로의 세 점
		public static Vector3[] GetTwoPathFromSpline(Vector3 _from, Vector3 _to, float _height)
		{
			Vector3 middle = (_from + _to) * 0.5f + Vector3.up * ((_to - _from).magnitude * _height);
			return new Vector3[] { _from, middle, _to };
		}
	}
}
