/*
 * Extends ScrollRect to tell any number of Lua functions, at the end of each drag, how the
 * pointer's final x compares with where it was pressed. OnBeginDrag stores the press x, and
 * OnEndDrag computes the flag and calls every listener in the order added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LuaInterface;

public class ScrollRectDragListener : ScrollRect
{
	bool m_IsRightDrag;
	List<LuaFunction> m_OnEndDrag = new List<LuaFunction>();
	float m_FingerPos;

	public void AddOnEndDragListener(LuaFunction callback)
	{
		m_OnEndDrag.Add(callback);
	}

	public void RemoveOnEndDragListener(LuaFunction callback)
	{
		m_OnEndDrag.Remove(callback);
	}

	private void TriggerFunc(List<LuaFunction> funcList)
	{
		if(null == funcList)
		{
			return;
		}

		foreach(var func in funcList)
		{
			func.Call(m_IsRightDrag);
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		// True when the pointer ends left of its press point, since screen x is not negative:
		// pressed at 500 and released at 300 gives true, and equal x gives false.
		m_IsRightDrag = Mathf.Abs(eventData.position.x) - Mathf.Abs(m_FingerPos) >= 0 ? false : true;
		TriggerFunc(m_OnEndDrag);
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		m_FingerPos = eventData.pressPosition.x;
	}

}
