// Stands in for ToLua's ToLua, TypeChecker, TypeTraits and StackTraits helpers: C# values to and from the Lua stack.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// The delegate registry: DelegateTraits&lt;T&gt;.Init(f => ...) tells how to make a T that calls
    /// the Lua function f (e.g. DelegateTraits&lt;Action&lt;int&gt;&gt;.Init(f => x => f.Call(x))). The
    /// project's DelegateFactory.Register() calls it for each delegate type; ToLua.CheckDelegate,
    /// TypeChecker and LuaFunction.ToDelegate use it. An unregistered type is a Lua error.
    /// </summary>
    public static partial class DelegateTraits<T> where T : Delegate
    {
        public static void Init(Func<LuaFunction, T> create) { ToLua.factories[typeof(T)] = f => create(f); }
    }

    /// <summary>An optional type check the wraps set for their enums; TypeChecker.CheckTypes uses it.</summary>
    public static partial class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check;
    }

    public static partial class StackTraits<T>
    {
        public static Action<IntPtr, T> Push;
    }

    public static partial class TypeChecker
    {
        public static bool CheckTypes<T1, T2>(IntPtr L, int pos) { return Check<T1>(L, pos) && Check<T2>(L, pos + 1); }

        public static bool CheckEnumType(Type t, IntPtr L, int pos) { return ToLua.ToObject(L, pos)?.GetType() == t; }

        static bool Check<T>(IntPtr L, int pos) { return TypeTraits<T>.Check?.Invoke(L, pos) ?? CheckType(typeof(T), L, pos); }

        static bool CheckType(Type t, IntPtr L, int pos)
        {
            var l = ToLua.Lua(L);
            if (t == typeof(object))
                return true;
            switch (l.Type(pos))
            {
                case LuaType.None:
                case LuaType.Nil: return !t.IsValueType;
                case LuaType.Boolean: return t == typeof(bool);
                case LuaType.Number: return t.IsPrimitive && t != typeof(bool);
                case LuaType.String: return t == typeof(string);
                case LuaType.Function: return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaType.Table: return t == typeof(LuaTable) || t.IsArray || t == typeof(Vector2);
                case LuaType.UserData: return t.IsInstanceOfType(ToLua.ToObject(L, pos));
                default: return false;
            }
        }
    }

    public static partial class ToLua
    {
        internal static readonly Dictionary<Type, Func<LuaFunction, Delegate>> factories = new Dictionary<Type, Func<LuaFunction, Delegate>>();

        internal static Lua Lua(IntPtr L)
        {
            LuaState.Get(L, out var l);
            return l;
        }

        static LuaState State(IntPtr L, out Lua l) { return LuaState.Get(L, out l); }

        internal static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            var s = State(L, out var l);
            var type = l.Type(pos);
            string got = type == LuaType.UserData ? s.ToObject(l, pos)?.GetType().Name ?? "userdata" : l.TypeName(type);
            return new LuaException("bad argument #" + pos + " (" + expected + " expected, got " + got + ")");
        }

        internal static Delegate MakeDelegate(Type t, LuaFunction f)
        {
            if (!factories.TryGetValue(t, out var make))
                throw new LuaException("delegate type not registered: " + t);
            return make(f);
        }

        /// <summary>A C# value of type t from a Lua-side value (numbers, enums, Lua functions to delegates).</summary>
        internal static object ChangeType(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v))
                return v;
            if (v is LuaFunction f && typeof(Delegate).IsAssignableFrom(t))
                return MakeDelegate(t, f);
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsEnum)
                return Enum.ToObject(t, Convert.ToInt64(v));
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        // ---- checks (a wrong value is a LuaException, which the wraps report as a Lua error) ----

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua(L).GetTop();
            if (n != count)
                throw new LuaException("wrong number of arguments: " + n + " given, " + count + " expected");
        }

        /// <summary>nil is null (for reference types); otherwise a pushed object of type t.</summary>
        public static object CheckObject(IntPtr L, int pos, Type t)
        {
            var s = State(L, out var l);
            if (l.IsNoneOrNil(pos) && !t.IsValueType)
                return null;
            var o = s.ToObject(l, pos);
            if (t.IsInstanceOfType(o))
                return o;
            throw ArgError(L, pos, t.Name);
        }

        public static object CheckObject<T>(IntPtr L, int pos) { return CheckObject(L, pos, typeof(T)); }

        public static string CheckString(IntPtr L, int pos)
        {
            var l = Lua(L);
            if (l.IsNoneOrNil(pos))
                return null;
            if (!l.IsStringOrNumber(pos))
                throw ArgError(L, pos, "string");
            return l.ToString(pos, false);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            if (l.IsNoneOrNil(pos))
                return null;
            if (l.Type(pos) != LuaType.Function)
                throw ArgError(L, pos, "function");
            return new LuaFunction(s, l, pos);
        }

        public static LuaTable CheckLuaTable(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            if (l.IsNoneOrNil(pos))
                return null;
            if (l.Type(pos) != LuaType.Table)
                throw ArgError(L, pos, "table");
            return new LuaTable(s, l, pos);
        }

        /// <summary>nil is null, a Lua function becomes a T through the delegate registry, a pushed T is itself.</summary>
        public static T CheckDelegate<T>(IntPtr L, int pos) where T : Delegate
        {
            var s = State(L, out var l);
            if (l.IsNoneOrNil(pos))
                return null;
            if (l.Type(pos) == LuaType.Function)
                return (T)MakeDelegate(typeof(T), new LuaFunction(s, l, pos));
            return s.ToObject(l, pos) as T ?? throw ArgError(L, pos, typeof(T).Name);
        }

        public static string[] CheckStringArray(IntPtr L, int pos) { return CheckArray<string>(L, pos, "string[]"); }

        public static T[] CheckObjectArray<T>(IntPtr L, int pos) { return CheckArray<T>(L, pos, typeof(T).Name + "[]"); }

        /// <summary>A Lua table (1..n) of T values, or a pushed T[]; nil is null.</summary>
        static T[] CheckArray<T>(IntPtr L, int pos, string expected)
        {
            var s = State(L, out var l);
            if (l.IsNoneOrNil(pos))
                return null;
            if (s.ToObject(l, pos) is T[] a)
                return a;
            var items = l.Type(pos) == LuaType.Table ? Items(s, l, pos) : null;
            if (items == null || items.Any(o => o != null && !(o is T)))
                throw ArgError(L, pos, expected);
            return items.Cast<T>().ToArray();
        }

        internal static List<object> Items(LuaState s, Lua l, int pos)
        {
            pos = l.AbsIndex(pos);
            var items = new List<object>();
            for (int i = 1, n = l.RawLen(pos); i <= n; i++)
            {
                l.RawGetInteger(pos, i);
                items.Add(s.ToVar(l, -1));
                l.Pop(1);
            }
            return items;
        }

        // ---- reads without checks ----

        /// <summary>The C# object of a pushed userdata; null for any other value.</summary>
        public static object ToObject(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            return s.ToObject(l, pos);
        }

        /// <summary>A string or number as a string; null otherwise.</summary>
        public static string ToString(IntPtr L, int pos)
        {
            var l = Lua(L);
            return l.IsStringOrNumber(pos) ? l.ToString(pos, false) : null;
        }

        /// <summary>Any Lua value: nil null, bool, number double, string, LuaTable, LuaFunction, or the pushed object.</summary>
        public static object ToVarObject(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            return s.ToVar(l, pos);
        }

        public static object[] ToParamsObject(IntPtr L, int pos, int count)
        {
            return Enumerable.Range(pos, Math.Max(count, 0)).Select(i => ToVarObject(L, i)).ToArray();
        }

        public static string[] ToStringArray(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            if (l.Type(pos) == LuaType.Table)
                return Items(s, l, pos).Select(o => o as string).ToArray();
            return s.ToObject(l, pos) as string[];
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            return l.Type(pos) == LuaType.Function ? new LuaFunction(s, l, pos) : null;
        }

        /// <summary>A table {x = , y = } (as Push makes it) or a pushed Vector2.</summary>
        public static Vector2 ToVector2(IntPtr L, int pos)
        {
            var s = State(L, out var l);
            if (l.Type(pos) != LuaType.Table)
                return s.ToObject(l, pos) is Vector2 v ? v : default(Vector2);
            pos = l.AbsIndex(pos);
            l.PushString("x");
            l.RawGet(pos);
            l.PushString("y");
            l.RawGet(pos);
            var r = new Vector2((float)l.ToNumber(-2), (float)l.ToNumber(-1));
            l.Pop(2);
            return r;
        }

        // ---- pushes ----

        /// <summary>
        /// null as nil; strings, booleans and numbers as Lua values; LuaFunction/LuaTable as
        /// themselves; Vector2 as a table {x, y}; any other object (enums, structs, delegates, arrays)
        /// as its userdata with its class's metatable, the same userdata each time for the same object.
        /// </summary>
        public static void Push(IntPtr L, object o)
        {
            var s = State(L, out var l);
            switch (o)
            {
                case null: l.PushNil(); break;
                case string str: l.PushString(str); break;
                case bool b: l.PushBoolean(b); break;
                case double _: case float _: case decimal _: l.PushNumber(Convert.ToDouble(o)); break;
                case IConvertible _ when o.GetType().IsPrimitive: l.PushInteger(Convert.ToInt64(o)); break;
                case LuaBaseRef r: r.PushRef(l); break;
                case Vector2 v:
                    l.CreateTable(0, 2);
                    l.PushNumber(v.x);
                    l.SetField(-2, "x");
                    l.PushNumber(v.y);
                    l.SetField(-2, "y");
                    break;
                default: s.PushObject(l, o); break;
            }
        }

        public static void PushObject(IntPtr L, object o) { Push(L, o); }

        public static void PushSealed<T>(IntPtr L, T o) { Push(L, o); }

        public static void PushValue(IntPtr L, object o) { Push(L, o); }

        public static void PusNullable<T>(IntPtr L, T? o) where T : struct { Push(L, o.HasValue ? (object)o.Value : null); }

        /// <summary>Replaces the value held by the userdata at pos (a changed copy of a struct).</summary>
        public static void SetBack(IntPtr L, int pos, object o)
        {
            var s = State(L, out var l);
            s.SetBack(l, pos, o);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            var s = State(L, out var l);
            var o = s.ToObject(l, 1);
            l.PushString(o != null ? o.ToString() : l.TypeName(l.Type(1)));
            return 1;
        }

        // ---- the built-in Array, list and Delegate classes ----

        internal static int GetItem(IntPtr L)
        {
            var a = (System.Collections.IList)ToObject(L, 1);
            Push(L, a[(int)Lua(L).ToNumber(2)]);
            return 1;
        }

        internal static int GetLength(IntPtr L)
        {
            Lua(L).PushInteger(((System.Collections.ICollection)ToObject(L, 1)).Count);
            return 1;
        }

        internal static int CallDelegate(IntPtr L)
        {
            var d = (Delegate)ToObject(L, 1);
            var invoke = d.GetType().GetMethod("Invoke");
            var ps = invoke.GetParameters();
            var args = ps.Select((p, i) => ChangeType(ToVarObject(L, i + 2), p.ParameterType)).ToArray();
            object r = null;
            try { r = d.DynamicInvoke(args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            if (invoke.ReturnType == typeof(void))
                return 0;
            Push(L, r);
            return 1;
        }
    }
}
