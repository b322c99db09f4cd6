/*
 * Sets or shifts the sorting order of the Renderer, Canvas and SpriteRenderer on this object,
 * using its offset.
 */
using UnityEngine;

public class SortingOrderOffset : MonoBehaviour
{
	public int offset;

	public void ModifySortingOrder(int baseOrder)
	{
		// With offset 5 and base 100, each component gets 105.
		SetSortingOrder(offset + baseOrder);
	}

	public void SetSortingOrder(int order)
	{
		var rd = this.transform.GetComponent<Renderer>();
		if(rd != null)
		{
			rd.sortingOrder = order;
		}

		var canvas = this.transform.GetComponent<Canvas>();
		if(canvas)
		{
			canvas.sortingOrder = order;
		}

		// A SpriteRenderer is also a Renderer, so it may be set twice here with the same order,
		// which changes nothing.
		var spriteRenderer = this.transform.GetComponent<SpriteRenderer>();
		if(spriteRenderer)
		{
			spriteRenderer.sortingOrder = order;
		}
	}

	/// <summary>
	/// Adds to whatever order is present, so each call shifts again: offset 5 applied twice turns
	/// 10 into 20.
	/// </summary>
	public void SetRelativeSortingOrder()
	{
		var rd = this.transform.GetComponent<Renderer>();
		if(rd != null)
		{
			rd.sortingOrder = rd.sortingOrder + offset;
		}

		var canvas = this.transform.GetComponent<Canvas>();
		if(canvas)
		{
			canvas.sortingOrder = canvas.sortingOrder + offset;
		}

		// SpriteRenderer is a Renderer, so one already shifted above is not shifted again.
		var spriteRenderer = this.transform.GetComponent<SpriteRenderer>();
		if(spriteRenderer && spriteRenderer != rd)
		{
			spriteRenderer.sortingOrder = spriteRenderer.sortingOrder + offset;
		}
	}
}
