// Stand-in for the HOTween tween library (Holoville.HOTween): the game only imports its namespaces and starts no tween with it.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
	}
}

namespace Holoville.HOTween.Core
{
	public delegate void TweenDelegate();
}
