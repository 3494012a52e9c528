// Stand-in for a namespace the game imports and uses nothing from (a namespace reaches another assembly only with a type in it).
namespace DunGeon
{
	internal class Marker
	{
	}
}
