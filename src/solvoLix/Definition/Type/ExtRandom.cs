using System.Collections.Generic;

namespace solvoLix.Definition.Type
{
	public class ExtRandom<T>
	{
		// Fisher-Yates
		public static List<T> Shuffle(List<T> _list)
		{
			for (int i = _list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T temp = _list[i];
				_list[i] = _list[j];
				_list[j] = temp;
			}
			return _list;
		}
	}
}
