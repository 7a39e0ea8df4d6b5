// Part of the engine stand-in's frame loop: runs the Animators and then the tweens (DG.Tweening) from
// Engine.AfterCoroutines each frame, and kills every tween on Engine.Reset.
namespace UnityEngine
{
	internal static class FrameHooks
	{
		private static bool hooked;

		/// <summary>
		/// Subscribes once; called by the first Animator and the first tween.
		/// </summary>
		internal static void Ensure()
		{
			if (hooked)
				return;
			hooked = true;
			Engine.AfterCoroutines += Run;
			Engine.OnReset += Reset;
		}

		private static void Run()
		{
			Animator.UpdateAll();
			DG.Tweening.TweenManager.Update();
		}

		private static void Reset()
		{
			Animator.ResetAll();
			DG.Tweening.DOTween.KillAll();
		}
	}
}
