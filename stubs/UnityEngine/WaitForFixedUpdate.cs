// Stand-in for UnityEngine.WaitForFixedUpdate: resumes the coroutine on the next frame.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction {}
}
