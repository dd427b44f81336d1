// Stand-in for UnityEngine.AndroidJavaObject: a machine without Android; each call into Java writes one line (class, method, arguments) and does nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string _className, params object[] _args) { className = _className; }
		public void CallStatic(string _methodName, params object[] _args) { Debug.Log("AndroidJavaObject : " + className + "." + _methodName + "(" + string.Join(", ", _args) + ")"); }
		public T CallStatic<T>(string _methodName, params object[] _args) { CallStatic(_methodName, _args); return default(T); }
	}
}
