// 타입마다 하나뿐인 전역 데이터
public class ZZGlobalSingletonData<T> where T : new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = new T();
			return instance;
		}
	}
}
