/*
 * On each enable, starts the named state on every listed Animator at its own random normalized
 * time in [randomMin, randomMax], so copies do not play in step.
 */
using UnityEngine;

/// <summary>
/// 随机播放动画
/// </summary>
public class AnimatorRandomPlayer : MonoBehaviour
{
	public Animator[] animators;

	public string animationName;

	public int layer = -1;

	public float randomMin = 0f;
	public float randomMax = 1f;

    private void OnEnable()
	{
		if(animators == null || animators.Length == 0)
			return;
		
		if(string.IsNullOrEmpty(animationName))
			return;

		// Only both limits at zero skip playback; equal non-zero limits still play, with every
		// animator at that same time.
		if(Mathf.Approximately(randomMin, randomMax) && Mathf.Approximately(randomMin, 0))
		{
			return;
		}
		else
		{
			foreach(Animator animator in animators)
			{
				float time = Random.Range(randomMin, randomMax);
				animator.Play(animationName, layer, time);
			}
		}
	}
}
