/*
 * Keeps this object's Animator running only while its pivot lies inside the world rectangle of the
 * assigned RectMask2D, checking each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class CullAnimator : MonoBehaviour
{
	Animator animator;
	public RectMask2D mask;

	RectTransform rectTransform;
	Rect rect;
	Vector3[] corners;
	void Start()
	{
		animator = GetComponent<Animator>();

		rectTransform = GetComponent<RectTransform>();
		corners = new Vector3[4];
		rect = new Rect();
	}

	void Update()
	{
		mask.rectTransform.GetWorldCorners(corners);

		// Corners come bottom-left, top-left, top-right, bottom-right, so corner 0 is the origin,
		// 0 to 2 gives the width and 0 to 1 the height; Contains then tests only x and y.
		rect.x = corners[0].x;
		rect.y = corners[0].y;
		rect.width = (Mathf.Abs(corners[2].x - corners[0].x));
		rect.height = (Mathf.Abs(corners[1].y - corners[0].y));

		if(rect.Contains(rectTransform.position))
		{
			if(!animator.enabled)
				animator.enabled = true;
		}
		else
		{
			if(animator.enabled)
				animator.enabled = false;
		}
	}
}
