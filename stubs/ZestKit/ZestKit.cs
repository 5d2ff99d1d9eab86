// Stand-in for Prime31 ZestKit (tweening): the game only names it in using lines, so the namespace holds one empty marker type (a namespace with no type does not exist for the compiler).
namespace Prime31.ZestKit
{
	internal static class ZestKitStandIn
	{
	}
}
