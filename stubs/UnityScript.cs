// Stand-in for the UnityScript and Boo runtime helpers that scripts converted from UnityScript call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat(int value) { return value; }
	}
}
