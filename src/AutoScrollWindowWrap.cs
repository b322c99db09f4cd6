/*
 * Exposes the AutoScrollWindow component to Lua through ToLua. Register declares the class with
 * UIBehaviour as its base, then binds each Lua-visible method and property name to a static
 * callback in this class. Each callback reads its arguments from the Lua stack at L, converts them
 * to C# values, calls the matching member on the component, and pushes any result back. It returns
 * the count of values it pushed. Method callbacks check the argument count and the instance type
 * first, while property accessors fetch slot 1 untyped and cast it. Every callback catches
 * exceptions and passes them to toluaL_exception, so a C# failure surfaces as a Lua error.
 */
using System;
using LuaInterface;

public class AutoScrollWindowWrap
{
	/// <summary>
	/// All RegFunction and RegVar calls must sit between BeginClass and EndClass, because they
	/// attach to the class table opened by BeginClass. Lua code can reach none of these names until
	/// this method has run on the given state.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(AutoScrollWindow), typeof(UnityEngine.EventSystems.UIBehaviour), null);
		L.RegFunction("AddEssentialComponent", AddEssentialComponent);
		L.RegFunction("resizeChildren", resizeChildren);
		L.RegFunction("AddChild", AddChild);
		L.RegFunction("OnBeginDrag", OnBeginDrag);
		L.RegFunction("OnInitializePotentialDrag", OnInitializePotentialDrag);
		L.RegFunction("OnDrag", OnDrag);
		L.RegFunction("MoveToIndex", MoveToIndex);
		L.RegFunction("OnEndDrag", OnEndDrag);
		L.RegFunction("Rebuild", Rebuild);
		L.RegFunction("EnsureListCanAdjust", EnsureListCanAdjust);
		L.RegFunction("ContentIsLongerThanRect", ContentIsLongerThanRect);
		L.RegFunction("GetBoundaryState", GetBoundaryState);
		L.RegFunction("CalcCorrectDeltaPos", CalcCorrectDeltaPos);
		L.RegFunction("LayoutComplete", LayoutComplete);
		L.RegFunction("GraphicUpdateComplete", GraphicUpdateComplete);
		// Lua metamethods: "__eq" makes == between two instances in Lua go through op_Equality,
		// and "__tostring" lets tostring(window) produce text instead of a raw userdata address.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("CellSize", get_CellSize, set_CellSize);
		L.RegVar("Spacing", get_Spacing, set_Spacing);
		L.RegVar("MoveAxis", get_MoveAxis, set_MoveAxis);
		L.RegVar("TweenStepCount", get_TweenStepCount, set_TweenStepCount);
		L.RegVar("AutoLoop", get_AutoLoop, set_AutoLoop);
		L.RegVar("LoopSpace", get_LoopSpace, set_LoopSpace);
		L.RegVar("LoopDir", get_LoopDir, set_LoopDir);
		L.RegVar("Drag", get_Drag, set_Drag);
		L.RegVar("OnIndexChange", get_OnIndexChange, set_OnIndexChange);
		L.RegVar("OnIndexChangeLua", get_OnIndexChangeLua, set_OnIndexChangeLua);
		// Passing null as the setter makes CurrentIndex and CellCount read-only from Lua; only the
		// getter callback is bound.
		L.RegVar("CurrentIndex", get_CurrentIndex, null);
		L.RegVar("CellCount", get_CellCount, null);
		L.EndClass();
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute marks the method as a native-callable LuaCSFunction, which
	/// ahead-of-time compiled platforms need before Lua can invoke it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddEssentialComponent(IntPtr L)
	{
		try
		{
			// Exactly one argument is allowed: the instance itself, which Lua supplies as self
			// when the method is called with colon syntax (window:AddEssentialComponent()).
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Slot 1 must hold an AutoScrollWindow; any other value raises an error instead of a
			// bad cast further on.
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			obj.AddEssentialComponent();
			// Zero means no values were pushed, so the Lua call returns nothing.
			return 0;
		}
		catch (System.Exception e)
		{
			// Converts the caught exception into a Lua error raised on this state, so the
			// exception does not unwind through native Lua frames.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int resizeChildren(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			obj.resizeChildren();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddChild(IntPtr L)
	{
		try
		{
			// Two arguments: self at slot 1 and the RectTransform to add at slot 2.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// The non-generic CheckObject overload checks slot 2 against the RectTransform type
			// before the cast.
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.AddChild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnBeginDrag(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// The pointer event comes from Lua at slot 2, so Lua code can forward or synthesize
			// drag events into the component by hand.
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnBeginDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnInitializePotentialDrag(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnInitializePotentialDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnDrag(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int MoveToIndex(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// luaL_checknumber yields a double, and the int cast truncates toward zero: 2.7
			// becomes 2 and -1.5 becomes -1. A non-number at slot 2 raises an error instead.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.MoveToIndex(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnEndDrag(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnEndDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Rebuild(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// CanvasUpdate is an enum, so CheckObject with its type unboxes the enum value that
			// Lua holds at slot 2.
			UnityEngine.UI.CanvasUpdate arg0 = (UnityEngine.UI.CanvasUpdate)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.UI.CanvasUpdate));
			obj.Rebuild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int EnsureListCanAdjust(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// The C# bool is pushed as a Lua boolean, and returning 1 tells Lua there is one
			// result.
			bool o = obj.EnsureListCanAdjust();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ContentIsLongerThanRect(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			bool o = obj.ContentIsLongerThanRect();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetBoundaryState(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			// The integer result is pushed unchanged. Lua code has to interpret its values itself,
			// because the wrapper maps no names onto them.
			int o = obj.GetBoundaryState();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CalcCorrectDeltaPos(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			UnityEngine.Vector2 o = obj.CalcCorrectDeltaPos();
			// ToLua.Push has an overload for Vector2, so Lua receives ToLua's own Vector2 value
			// instead of an opaque userdata.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int LayoutComplete(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			obj.LayoutComplete();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GraphicUpdateComplete(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)LuaInterface.ToLua.CheckObject<AutoScrollWindow>(L, 1);
			obj.GraphicUpdateComplete();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both operands are fetched untyped and cast to UnityEngine.Object, so either side may
			// be nil. A value that is not a Unity object fails the cast and becomes a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded == applies here, so a destroyed component compares equal to nil
			// even though its C# reference is still non-null.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CellSize(IntPtr L)
	{
		// o is declared outside the try so the catch block can pass it to toluaL_exception, which
		// lets the error name this property when the receiver is nil.
		object o = null;

		try
		{
			// Property accessors skip the argument-count and type checks used by the methods
			// above. A nil self makes obj null, and the property read throws, which the catch
			// reports.
			o = LuaInterface.ToLua.ToObject(L, 1);
			// If slot 1 holds some other type, this cast throws InvalidCastException, which is
			// reported through the same handler.
			AutoScrollWindow obj = (AutoScrollWindow)o;
			UnityEngine.Vector2 ret = obj.CellSize;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CellSize on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Spacing(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			UnityEngine.Vector2 ret = obj.Spacing;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Spacing on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MoveAxis(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// The Axis enum value is pushed through ToLua's generic Push, so Lua sees the value as
			// ToLua represents that enum.
			AutoScrollWindow.Axis ret = obj.MoveAxis;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index MoveAxis on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_TweenStepCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			int ret = obj.TweenStepCount;
			// The value is pushed as a Lua integer; an int converts to it without loss.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index TweenStepCount on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_AutoLoop(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			bool ret = obj.AutoLoop;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index AutoLoop on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LoopSpace(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			float ret = obj.LoopSpace;
			// The float is widened to a Lua number (double), so the value Lua sees matches the
			// float exactly.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index LoopSpace on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LoopDir(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			int ret = obj.LoopDir;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index LoopDir on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Drag(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			bool ret = obj.Drag;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Drag on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnIndexChange(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// The delegate is pushed as it stands and may be null when nothing has been assigned,
			// in which case Lua sees nil.
			System.Action<int> ret = obj.OnIndexChange;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnIndexChange on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnIndexChangeLua(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// Returns the stored LuaFunction reference so Lua can call it or compare it; it is nil
			// if none is set.
			LuaInterface.LuaFunction ret = obj.OnIndexChangeLua;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnIndexChangeLua on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CurrentIndex(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			int ret = obj.CurrentIndex;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CurrentIndex on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CellCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			int ret = obj.CellCount;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CellCount on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_CellSize(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// ToVector2 reads slot 2 as a Vector2 and assigns a full new value; Lua cannot assign
			// to a single component such as window.CellSize.x through this setter.
			UnityEngine.Vector2 arg0 = LuaInterface.ToLua.ToVector2(L, 2);
			obj.CellSize = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index CellSize on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Spacing(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// Same conversion as the CellSize setter: the whole Vector2 is replaced in one
			// assignment.
			UnityEngine.Vector2 arg0 = LuaInterface.ToLua.ToVector2(L, 2);
			obj.Spacing = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Spacing on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_MoveAxis(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// Slot 2 must hold an Axis enum value, which CheckObject checks against the Axis type
			// before unboxing.
			AutoScrollWindow.Axis arg0 = (AutoScrollWindow.Axis)LuaInterface.ToLua.CheckObject(L, 2, typeof(AutoScrollWindow.Axis));
			obj.MoveAxis = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index MoveAxis on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_TweenStepCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// The number is truncated toward zero by the int cast, so 3.9 stores 3. Negative
			// values pass through unchecked here.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.TweenStepCount = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index TweenStepCount on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_AutoLoop(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// luaL_checkboolean requires an actual boolean at slot 2. Passing nil or a number
			// raises an error rather than being treated by Lua truthiness.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.AutoLoop = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index AutoLoop on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_LoopSpace(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// The double from Lua is narrowed to float, so values with more precision than a float
			// holds are rounded on assignment.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.LoopSpace = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index LoopSpace on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_LoopDir(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// The same truncating int conversion as TweenStepCount applies, so 0.5 becomes 0 and
			// -0.5 becomes 0.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.LoopDir = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index LoopDir on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Drag(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// Setting Drag needs a boolean, exactly as AutoLoop does.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.Drag = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Drag on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnIndexChange(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// CheckDelegate turns the Lua value at slot 2 into an Action<int>. The assignment
			// replaces any existing handler rather than adding to it, so a second assignment from
			// Lua drops the first.
			System.Action<int> arg0 = (System.Action<int>)LuaInterface.ToLua.CheckDelegate<System.Action<int>>(L, 2);
			obj.OnIndexChange = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnIndexChange on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnIndexChangeLua(IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AutoScrollWindow obj = (AutoScrollWindow)o;
			// CheckLuaFunction requires a Lua function at slot 2 and wraps it in a LuaFunction
			// reference. The wrapper is stored on the component, replacing whatever reference was
			// held before.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.OnIndexChangeLua = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnIndexChangeLua on a nil value");
		}
	}
}
