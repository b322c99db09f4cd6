/*
 * Shifts the sorting orders of every Renderer and Canvas under this object, inactive ones
 * included, by one offset, so their relative layering stays the same. The normalize methods find
 * the lowest or highest order across both lists and shift by its negative, which makes that order
 * zero. Renderers are shifted first, then canvases, and each change is logged.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class SortingOrderBatch : MonoBehaviour
{
	public int offset;
	private RendererComparer comparer = new RendererComparer();
	
	/// <summary>
	/// 整体层级渲染顺序平移[offset]
	/// </summary>
	/// <param name="offset">偏移值，可正负</param>
	public void ApplyOffsetBy( int offset )
	{
		// A zero offset would change nothing, so it returns before collecting components.
		if (offset == 0) return;
		List<Renderer> rends = GetAllRenderers ();
		List<Canvas> canvases = GetAllChildCanvas ();
		Debug.Log ("开始");
		if (rends != null)
		{
			foreach (var rend in rends)
			{
				int order = rend.sortingOrder;
				// No clamping is done. Example: orders 3 and 5 and a canvas at 8, with offset -3,
				// become 0, 2 and 5.
				int orderTo = order + offset;
				rend.sortingOrder = orderTo;
				Debug.Log("处理 " + rend.gameObject + string.Format(" [{0}]->[{1}]", order, orderTo));
			}
		}

		if (canvases != null)
		{
			foreach (var canvas in canvases)
			{
				int order = canvas.sortingOrder;
				int orderTo = order + offset;
				canvas.sortingOrder = orderTo;
				Debug.Log("处理 " + canvas.gameObject + string.Format(" [{0}]->[{1}]", order, orderTo));
			}
		}
		Debug.Log ("结束");
	}
	
	/// <summary>
	/// 整体层级渲染顺序平移到由下层开始（最小的渲染值=0）
	/// </summary>
	public void NormalizeSortingOrderToBot()
	{
		// Example: renderers at 5 and 7 and a canvas at 9 give a minimum of 5, so they become 0, 2
		// and 4.
		int minOrder = FindMinSortingOrder ( GetAllRenderers (), GetAllChildCanvas () );
		ApplyOffsetBy ( -minOrder );
	}

	/// <summary>
	/// 整体层级渲染顺序平移到由上层开始（最大的渲染值=0）
	/// </summary>
	public void NormalizeSortingOrderToTop()
	{
		// With the same orders, the maximum of 9 gives -4, -2 and 0.
		int maxOrder = FindMaxSortingOrder ( GetAllRenderers (), GetAllChildCanvas () );
		ApplyOffsetBy ( -maxOrder );
	}

	/// <summary>
	/// 整体层级渲染顺序紧缩到由下层开始，渲染值只增加1
	/// </summary>
	public void ShrinkSortingOrdersToBot()
	{
		Debug.LogWarning ("功能开发中...");
	}

	/// <summary>
	/// 整体层级渲染顺序紧缩到由上层开始，渲染值只增加1
	/// </summary>
	public void ShrinkSortingOrdersToTop()
	{
		Debug.LogWarning ("功能开发中...");

	}

	/// <summary>
	/// 整体层级渲染顺序紧缩到由下层开始，渲染值尽量增加大使之与上层关联UI不冲突（功能开发中）
	/// </summary>
	public void ExpandSortingOrdersToBot()
	{
		Debug.LogWarning ("功能开发中...");
	}

	/// <summary>
	/// 整体层级渲染顺序紧缩到由上层开始，渲染值尽量增加大使之与下层关联UI不冲突（功能开发中）
	/// </summary>
	public void ExpandSortingOrdersToTop()
	{
		Debug.LogWarning ("功能开发中...");

	}


	List<Renderer> GetAllRenderers()
	{
		// true includes inactive children; the search also covers this object itself.
		Component[] rends = base.GetComponentsInChildren ( typeof( Renderer ), true);
		List<Renderer> list = new List<Renderer> ();
		foreach (var rend in rends)
		{
			list.Add ( (Renderer)rend );
		}

		return list;
	}

	List<Canvas> GetAllChildCanvas()
	{
		Component[] cavs = base.GetComponentsInChildren ( typeof( Canvas ), true);
		List<Canvas> list = new List<Canvas> ();
		foreach (var cav in cavs)
		{
			list.Add ( (Canvas)cav );
		}
		
		return list;
	}

	int FindMinSortingOrder( List<Renderer> rends, List<Canvas> canvases )
	{
		// The high start value means any real order is lower. When nothing is found it returns
		// 100000, but the shift then applies to no component.
		int minOrder = 100000;
		if (rends != null)
		{
			foreach (var rend in rends)
			{
				int curOrder = rend.sortingOrder;
				if (curOrder < minOrder)
				{
					minOrder = curOrder;
				}
			}
			// Canvases are shifted with the renderers, so their orders count too.
			foreach (var cav in canvases)
			{
				if (cav.sortingOrder < minOrder)
				{
					minOrder = cav.sortingOrder;
				}
			}
			return minOrder;
		}
		return 0;
	}
	int FindMaxSortingOrder( List<Renderer> rends, List<Canvas> canvases )
	{
		if (rends != null)
		{
			// Mirrors the minimum search: the low start means any real order is higher.
			int maxOrder = -100000;
			foreach (var rend in rends)
			{
				int curOrder = rend.sortingOrder;
				if (curOrder > maxOrder)
				{
					maxOrder = curOrder;
				}
			}
			foreach (var cav in canvases)
			{
				if (cav.sortingOrder > maxOrder)
				{
					maxOrder = cav.sortingOrder;
				}
			}
			return maxOrder;
		}
		return 0;
	}

}
