// Stand-in for UnityEngine.ExecuteInEditMode: an editor hint, ignored here.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute {}
}
