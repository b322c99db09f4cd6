using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LuaInterface;

/// <summary>
/// A paged scroll window. Its children are cells of CellSize in a row along MoveAxis, Spacing
/// apart. A drag moves them; letting go snaps to the nearest cell in TweenStepCount frames. With
/// AutoLoop it moves on by LoopDir cells every LoopSpace seconds and wraps round at the ends.
/// </summary>
public class AutoScrollWindow : UIBehaviour, IBeginDragHandler, IInitializePotentialDragHandler, IDragHandler, IEndDragHandler, ICanvasElement
{
	public enum Axis
	{
		Horizontal,
		Vertical,
	}

	public Vector2 CellSize = new Vector2(100, 100);
	public Vector2 Spacing = Vector2.zero;
	public Axis MoveAxis = Axis.Horizontal;
	public int TweenStepCount = 10;
	public bool AutoLoop;
	public float LoopSpace = 3f;
	public int LoopDir = 1;
	public bool Drag = true;
	public Action<int> OnIndexChange;
	public LuaFunction OnIndexChangeLua;

	private float offset;			//沿移动轴的滚动距离，0 为第一个格子
	private float tweenFrom;
	private float tweenTo;
	private int tweenStep = -1;		//-1 表示没有在移动
	private int targetIndex;
	private int currentIndex;
	private bool dragging;
	private float loopTimer;

	public int CurrentIndex
	{
		get { return currentIndex; }
	}

	public int CellCount
	{
		get { return transform.childCount; }
	}

	private int AxisIndex
	{
		get { return MoveAxis == Axis.Horizontal ? 0 : 1; }
	}

	private float Step
	{
		get { return CellSize[AxisIndex] + Spacing[AxisIndex]; }
	}

	void Awake()
	{
		AddEssentialComponent();
	}

	void Start()
	{
		resizeChildren();
	}

	void Update()
	{
		if (tweenStep >= 0)
		{
			tweenStep++;
			offset = tweenStep >= TweenStepCount ? tweenTo : Mathf.Lerp(tweenFrom, tweenTo, (float)tweenStep / TweenStepCount);
			Layout();
			if (tweenStep >= TweenStepCount)
			{
				FinishMove();
			}
		}
		else if (AutoLoop && !dragging && CellCount > 1)
		{
			loopTimer += Time.deltaTime;
			if (loopTimer >= LoopSpace)
			{
				loopTimer = 0f;
				MoveToIndex(((currentIndex + LoopDir) % CellCount + CellCount) % CellCount);
			}
		}
	}

	/// <summary>
	/// A mask that hides the cells outside the window, and a clear image that catches the drags.
	/// </summary>
	public void AddEssentialComponent()
	{
		if (GetComponent<RectMask2D>() == null)
		{
			gameObject.AddComponent<RectMask2D>();
		}
		if (GetComponent<Image>() == null)
		{
			gameObject.AddComponent<Image>().color = Color.clear;
		}
	}

	public void resizeChildren()
	{
		foreach (RectTransform child in transform)
		{
			child.sizeDelta = CellSize;
		}
		Layout();
	}

	public void AddChild(RectTransform child)
	{
		child.SetParent(transform, false);
		resizeChildren();
	}

	private void Layout()
	{
		for (int i = 0; i < CellCount; i++)
		{
			float pos = i * Step - offset;
			((RectTransform)transform.GetChild(i)).anchoredPosition = MoveAxis == Axis.Horizontal ? new Vector2(pos, 0) : new Vector2(0, -pos);
		}
	}

	/// <summary>
	/// An index outside the cells moves to the nearest end.
	/// </summary>
	public void MoveToIndex(int index)
	{
		if (CellCount == 0)
		{
			return;
		}
		targetIndex = Mathf.Clamp(index, 0, CellCount - 1);
		tweenFrom = offset;
		tweenTo = targetIndex * Step;
		tweenStep = 0;
		if (TweenStepCount <= 0)
		{
			offset = tweenTo;
			Layout();
			FinishMove();
		}
	}

	private void FinishMove()
	{
		tweenStep = -1;
		if (targetIndex == currentIndex)
		{
			return;
		}
		currentIndex = targetIndex;
		if (OnIndexChange != null)
		{
			OnIndexChange(currentIndex);
		}
		if (OnIndexChangeLua != null)
		{
			OnIndexChangeLua.Call(currentIndex);
		}
	}

	/// <summary>
	/// A touch makes the auto loop wait a whole LoopSpace again.
	/// </summary>
	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
		loopTimer = 0f;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!Drag || !EnsureListCanAdjust())
		{
			return;
		}
		dragging = true;
		tweenStep = -1;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!dragging)
		{
			return;
		}
		float delta = eventData.delta[AxisIndex];
		offset += MoveAxis == Axis.Horizontal ? -delta : delta;
		Layout();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!dragging)
		{
			return;
		}
		dragging = false;
		loopTimer = 0f;
		MoveToIndex(NearestIndex());
	}

	public void Rebuild(CanvasUpdate executing)
	{
		if (executing == CanvasUpdate.PostLayout)
		{
			resizeChildren();
		}
	}

	/// <summary>
	/// Only a row of cells longer than the window can be dragged.
	/// </summary>
	public bool EnsureListCanAdjust()
	{
		return CellCount > 1 && ContentIsLongerThanRect();
	}

	public bool ContentIsLongerThanRect()
	{
		float length = CellCount * Step - Spacing[AxisIndex];
		return length > ((RectTransform)transform).rect.size[AxisIndex];
	}

	/// <summary>
	/// -1 when dragged before the first cell, 1 when past the last, 0 in between.
	/// </summary>
	public int GetBoundaryState()
	{
		if (offset < 0)
		{
			return -1;
		}
		return offset > Mathf.Max(0, (CellCount - 1) * Step) ? 1 : 0;
	}

	/// <summary>
	/// How far the cells must move to sit on the nearest cell.
	/// </summary>
	public Vector2 CalcCorrectDeltaPos()
	{
		float delta = NearestIndex() * Step - offset;
		return MoveAxis == Axis.Horizontal ? new Vector2(-delta, 0) : new Vector2(0, delta);
	}

	private int NearestIndex()
	{
		return Mathf.Clamp(Mathf.RoundToInt(offset / Step), 0, Mathf.Max(0, CellCount - 1));
	}

	public void LayoutComplete()
	{
	}

	public void GraphicUpdateComplete()
	{
	}
}
