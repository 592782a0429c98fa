// Stand-in for DOTween's DOTweenAnimation and DOTweenVisualManager components: the tween they play is authored in the Unity editor, which has no data here, so DOPlay has nothing to play.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public void DOPlay() { }
	}

	// Turned on and off through its enabled flag to start and stop the object's DOTweenAnimation.
	public class DOTweenVisualManager : MonoBehaviour
	{
	}
}
