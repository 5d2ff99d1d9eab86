// Stand-in for Facepunch (utility library): the game only names it in a using line, so the namespace holds one empty marker type (a namespace with no type does not exist for the compiler).
namespace Facepunch
{
	internal static class FacepunchStandIn
	{
	}
}
