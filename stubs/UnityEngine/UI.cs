// Stand-in for the UnityEngine.UI namespace, which AvatarTexture names but does not use.
namespace UnityEngine.UI
{
	internal static class Unused { }
}
