// Stand-in for the DOTween library (DG.Tweening): DOVirtual.DelayedCall, run on the engine
// stand-in's clock.
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public static class DOVirtual
	{
		public static void DelayedCall(float delay, TweenCallback callback) { EngineLoop.after(delay, () => callback()); }
	}
}
