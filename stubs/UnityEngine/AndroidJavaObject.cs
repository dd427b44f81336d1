// Stand-in for UnityEngine.AndroidJavaObject: a machine without Android; calls into Java do nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string _className, params object[] _args) {}
		public void CallStatic(string _methodName, params object[] _args) {}
		public T CallStatic<T>(string _methodName, params object[] _args) { return default(T); }
	}
}
