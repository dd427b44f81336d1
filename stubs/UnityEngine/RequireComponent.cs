// Stand-in for UnityEngine.RequireComponent: an editor hint, ignored here.
using System;

namespace UnityEngine
{
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type _type) {}
	}
}
