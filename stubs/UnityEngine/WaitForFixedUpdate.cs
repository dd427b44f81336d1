// Stand-in for UnityEngine.WaitForFixedUpdate: resumes the coroutine at the next frame (the frame loop has no separate physics step).
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction {}
}
