/*
 * Reports a ScrollRect's horizontal position to Lua on three events: each value change, the start
 * of a drag and the end of a drag. Awake hooks the value-change listener, RegCallback supplies the
 * three Lua functions, and the drag interfaces feed the other two. A missing function logs an
 * error and skips the call, and OnDestroy clears the functions and every runtime listener on the
 * scroll event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LuaInterface;

[RequireComponent(typeof(ScrollRect))]
public class InfiniteScroller : MonoBehaviour, IEndDragHandler,IBeginDragHandler
{
	private LuaFunction callbackChange;
	private LuaFunction callbackBeginDrag;
	private LuaFunction callbackEndDrag;

	private ScrollRect scrollRect;

	void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
		scrollRect.onValueChanged.AddListener(vec2 => {
			if(callbackChange == null)
			{
				Debug.LogError("InfiniteScroll.callbackChange 回调方法为空");
				return;
			}

			// The content's anchored x is negated so content moved left reports a positive offset:
			// an anchored x of -250 is sent as 250.
			float currentPos = -scrollRect.content.anchoredPosition.x;
			callbackChange.Call(currentPos);
		}
		);
	}

	void OnDestroy()
	{
		UnRegCallback();
		scrollRect.onValueChanged.RemoveAllListeners();
	}

	public void RegCallback(LuaFunction callbackChange, LuaFunction callbackEndDrag, LuaFunction callbackBeginDrag)
	{
		this.callbackChange = callbackChange;
		this.callbackEndDrag = callbackEndDrag;
		this.callbackBeginDrag = callbackBeginDrag;
	}

	public void UnRegCallback()
	{
		callbackChange = null;
		callbackEndDrag = null;
		callbackBeginDrag = null;
	}

	public ScrollRect GetScrollRect()
	{
		return scrollRect;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(callbackEndDrag == null)
		{
			Debug.LogError("InfiniteScroll.callbackEndDrag 回调方法为空");
			return;
		}

		float currentPos = -scrollRect.content.anchoredPosition.x;
		callbackEndDrag.Call(currentPos);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(callbackBeginDrag == null)
		{
			Debug.LogError("InfiniteScroll.callbackBeginDrag 回调方法为空");
			return;
		}

		float currentPos = -scrollRect.content.anchoredPosition.x;
		callbackBeginDrag.Call(currentPos);
	}
}
