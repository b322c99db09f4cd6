/*
 * Plays a named animation on whichever of a SkeletonAnimation, a SkeletonGraphic or an assigned
 * Animator is present, and activates the object first. Components are looked up lazily by
 * CheckComponent, which the public methods call, so SetSortingOrder and ResetAnimation work even
 * on an object that never ran Awake. When overrideLoop is set, loopValue replaces the caller's
 * loop flag. Stop rewinds track 0 and hides the object.
 */
using UnityEngine;
using Spine.Unity;

public class SpineControl : MonoBehaviour 
{
	[Tooltip("动作名字")]
	public string actionName;
	protected SkeletonAnimation skeletonAnimation;
	protected SkeletonGraphic skeletonGraphic;
	protected MeshRenderer rend;
	public Canvas canvas;
	public Animator animator;
	public bool overrideLoop;
	public bool loopValue;
	protected bool isComponentBinded = false;

	private void Awake()
	{
		CheckComponent ();
	}

	void CheckComponent()
	{
		// Binding is one-shot, so components added after the first call are not picked up.
		if (isComponentBinded) return;
		
		if (skeletonAnimation == null)
		{
			skeletonAnimation = this.GetComponent<SkeletonAnimation>();
		}
		if (skeletonGraphic == null)
		{
			skeletonGraphic = this.GetComponent<SkeletonGraphic>();
		}
		if ( rend == null )
		{
			rend = this.GetComponent<MeshRenderer>();
		}

		isComponentBinded = true;
	}

	public void Play ( bool loop )
	{
		if (overrideLoop) loop = loopValue;
		gameObject.SetActive (true);
		CheckComponent ();
		PlaySkeletonAnimation ( actionName, loop );
		PlaySkeletonGraphic ( actionName, loop );
		PlayAnimator ( actionName );
	}

	public void PlayByName ( string animName, bool loop )
	{
		if (overrideLoop) loop = loopValue;
		gameObject.SetActive (true);
		CheckComponent ();
		PlaySkeletonAnimation ( animName, loop );
		PlaySkeletonGraphic ( animName, loop );
		PlayAnimator ( animName );
	}

	public void Stop ()
	{
		ResetAnimation ();
		gameObject.SetActive (false);
	}

	public void ResetAnimation()
	{
		CheckComponent ();
		if (skeletonAnimation != null)
		{
			var state = skeletonAnimation.state;
			if (state != null)
			{
				// Only track 0 is rewound; it is the track the play methods use.
				var trackEntry = state.GetCurrent(0);
				if (trackEntry != null)
				{
					trackEntry.TrackTime = 0;
				}
			}
		}
		if (skeletonGraphic != null)
		{
			var state = skeletonGraphic.AnimationState;
			if (state != null)
			{
				var trackEntry = state.GetCurrent(0);
				if (trackEntry != null)
				{
					trackEntry.TrackTime = 0;
				}
			}
		}
		// The Animator is returned to "idle" only if its own object is active.
		if (animator != null && animator.gameObject.activeSelf)
		{
			animator.Play ("idle");
		}
		
	}
	#region Public Functions 

	public string GetActionName()
	{
		return actionName;
	}

	public void SetSortingOrder( int order )
	{
		CheckComponent ();
		if (rend != null)
		{
			rend.sortingOrder = order;
		}
		if (canvas != null)
		{
			// overrideSorting makes a nested Canvas use its own order instead of inheriting its
			// parent's.
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		}
	}

	#endregion

	#region Private Functions

	protected void PlaySkeletonAnimation(string name, bool loop)
	{
		if (skeletonAnimation != null)
		{
			if ( skeletonAnimation.state != null )
			{
				// Clearing the track first makes the new animation start fresh on track 0.
				skeletonAnimation.state.ClearTrack(0);
				skeletonAnimation.state.SetAnimation( 0, name, loop );
			}
		}
	}

	protected void PlaySkeletonGraphic( string name, bool loop )
	{
		if (skeletonGraphic != null)
		{
			if ( skeletonGraphic.AnimationState != null )
			{
				skeletonGraphic.AnimationState.ClearTrack(0);
				skeletonGraphic.AnimationState.SetAnimation( 0, name, loop );
			}
		}
	}

	protected void PlayAnimator( string name )
	{
		if (animator != null)
		{
			// Goes through "idle" before the requested state, which must share the Spine
			// animation's name.
			animator.Play ("idle");
			animator.Play (name);
		}
	}
	#endregion
}
