/*
 * Extension method that returns the length in seconds of the first controller clip whose name
 * matches exactly. It returns 0 for a null animator or controller, an empty name, or no match.
 */
using UnityEngine;

namespace  MyGame
{ 
public static class AnimatorExt
{
	public static float GetClipLength(this Animator animator, string clip)
	{
		if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
		{
			return 0f;
		}
 
		RuntimeAnimatorController controller = animator.runtimeAnimatorController;

        AnimationClip[] clips = controller.animationClips;
 
		if (clips == null || clips.Length <= 0)
		{
			return 0f;
		}
 
		for (int i = 0; i < clips.Length; ++i)
		{
            AnimationClip clipAC = clips[i];
			if (null != clipAC && clipAC.name == clip)
			{
				return (clipAC.length);
			}
		}
		return 0f;
	}
}
}
