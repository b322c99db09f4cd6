/*
 * Applies sorting orders to every SortingOrderOffset on this object and its children, inactive
 * ones included. The component list is found on first use and kept, so offsets added later are not
 * reached. OffsetOrder sets the base plus each offset, SetOrder sets the base alone, and
 * SetOrderRelative adds each offset to the current order.
 */
using UnityEngine;

public class SortingOrderBase : MonoBehaviour
{
	private SortingOrderOffset[] children;

	void TryGetChildren()
	{
		children = GetComponentsInChildren<SortingOrderOffset>(true);
	}

	public void OffsetOrder(int baseOrder)
	{
		if(children == null)
		{
			TryGetChildren();
		}

		if(children != null)
		{
			foreach(var child in children)
			{
				child.ModifySortingOrder(baseOrder);
			}
		}
	}

	public void SetOrder(int baseOrder)
	{
		if(children == null)
		{
			TryGetChildren();
		}

		if(children != null)
		{
			foreach(var child in children)
			{
				child.SetSortingOrder(baseOrder);
			}
		}
	}

	public void SetOrderRelative()
	{
		if(children == null)
		{
			TryGetChildren();
		}

		if(children != null)
		{
			foreach(var child in children)
			{
				child.SetRelativeSortingOrder();
			}
		}
	}
}
