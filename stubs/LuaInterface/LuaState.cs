// Stands in for ToLua's LuaInterface.LuaState: a Lua 5.4 VM (KeraLua) with the modules, classes and enums the wraps register.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A Lua error seen from C#: the Lua message and, when it came from a call, the Lua traceback.</summary>
    public partial class LuaException : Exception
    {
        public string Traceback { get; }
        public LuaException(string message, string traceback = null) : base(message) { Traceback = traceback; }
        public override string ToString() { return Traceback == null ? base.ToString() : Message + "\n" + Traceback; }
    }

    /// <summary>
    /// One Lua VM. Use: new LuaState(); AddSearchPath(dir) for each script folder; register the
    /// wraps between BeginModule(null) and EndModule() (a class registered inside
    /// BeginModule("LuaFramework") is LuaFramework.X); DoFile/DoString; GetFunction(name).Call(...);
    /// Dispose() at the end. Lua's print goes to UnityEngine.Debug.Log.
    ///
    /// Errors: a Lua error must not unwind through C# frames, so no C# code here calls lua_error.
    /// Every registered C# function is exposed through a Lua closure; the C# side reports an
    /// error (LuaDLL.luaL_throw, LuaDLL.toluaL_exception, failed argument checks, any exception)
    /// by returning a sentinel and the message, and the closure raises error(message, 2) in Lua.
    /// Lua errors of DoString/DoFile/LuaFunction.Call come back as LuaException.
    /// </summary>
    public partial class LuaState : IDisposable
    {
        const string Boot = @"
local E, log, gc, tostr = ...
local rawget, rawset, rawequal, type, error, select, tostring = rawget, rawset, rawequal, type, error, select, tostring
local function chk(...)
  if rawequal((...), E) then error((select(2, ...)), 2) end
  return ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
log, tostr = wrap(log), wrap(tostr)
function print(...)
  local n, t = select('#', ...), {...}
  for i = 1, n do t[i] = tostring(t[i]) end
  log(table.concat(t, '\t', 1, n))
end
local function find(C, k)
  repeat
    local v = rawget(C, k)
    if v ~= nil then return v end
    local g = rawget(C, '.get')[k]
    if g then return nil, g end
    C = rawget(C, '.base')
  until not C
end
local function setter(C, k)
  repeat
    local s = rawget(C, '.set')[k]
    if s then return s end
    C = rawget(C, '.base')
  until not C
end
local function finish(C)
  rawset(C, '__index', function(o, k)
    if type(k) == 'number' then
      local gi = find(C, '.geti')
      if gi then return gi(o, k) end
      return nil
    end
    local v, g = find(C, k)
    if g then return g(o) end
    return v
  end)
  rawset(C, '__newindex', function(o, k, v)
    local s = setter(C, k)
    if not s then error(""field or property '"" .. tostring(k) .. ""' does not exist"", 2) end
    return s(o, v)
  end)
  rawset(C, '__gc', gc)
  if rawget(C, '__tostring') == nil then rawset(C, '__tostring', tostr) end
  setmetatable(C, {
    __index = function(t, k) local v, g = find(C, k) if g then return g(t) end return v end,
    __newindex = function(t, k, v) local s = setter(C, k) if s then return s(t, v) end rawset(t, k, v) end })
end
local function handler(m) return debug.traceback(tostring(m), 2) end
local function getpath(name)
  local v = _G
  for p in name:gmatch('[^%.]+') do
    if type(v) ~= 'table' and type(v) ~= 'userdata' then return nil end
    v = v[p]
  end
  return v
end
return wrap, finish, handler, getpath, setmetatable({}, { __mode = 'v' })
";
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        internal static readonly IntPtr Sentinel = (IntPtr)0x7E57;
        const int Magic = 0x70BA1A;

        internal readonly Lua lua;
        internal bool disposed;
        internal readonly ConcurrentQueue<int> released = new ConcurrentQueue<int>();
        readonly List<KeraLua.LuaFunction> keep = new List<KeraLua.LuaFunction>();
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(new Identity());
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> bases = new Dictionary<Type, Type>();
        readonly Dictionary<Type, int> metas = new Dictionary<Type, int>();
        readonly Stack<int> modules = new Stack<int>();
        readonly List<string> searchPaths = new List<string>();
        readonly int wrapRef, finishRef, handlerRef, pathRef, uboxRef;
        int nextId = 1, current;

        public IntPtr L { get { return lua.Handle; } }

        public LuaState()
        {
            lua = new Lua(true) { Encoding = Encoding.UTF8 };
            states[lua.Handle] = this;
            lua.LoadBuffer(Encoding.UTF8.GetBytes(Boot), "=tolua");
            lua.PushLightUserData(Sentinel);
            PushC(lua, Log);
            PushC(lua, Gc);
            PushC(lua, ToLua.op_ToString);
            lua.Call(4, 5);
            uboxRef = lua.Ref(LuaRegistry.Index);
            pathRef = lua.Ref(LuaRegistry.Index);
            handlerRef = lua.Ref(LuaRegistry.Index);
            finishRef = lua.Ref(LuaRegistry.Index);
            wrapRef = lua.Ref(LuaRegistry.Index);
            // Built-in classes, not published: the end of every base chain, arrays (0-based
            // a[i], a.Length, #a), lists (0-based l[i], l.Count) and delegates (callable).
            BeginClass(typeof(object), null);
            EndClass();
            BeginClass(typeof(Array), typeof(object));
            RegFunction(".geti", ToLua.GetItem);
            RegFunction("__len", ToLua.GetLength);
            RegVar("Length", ToLua.GetLength, null);
            EndClass();
            BeginClass(typeof(System.Collections.IList), typeof(object));
            RegFunction(".geti", ToLua.GetItem);
            RegVar("Count", ToLua.GetLength, null);
            EndClass();
            BeginClass(typeof(Delegate), typeof(object));
            RegFunction("__call", ToLua.CallDelegate);
            EndClass();
        }

        internal static LuaState Get(IntPtr L, out Lua l)
        {
            if (states.TryGetValue(L, out var s))
            {
                l = s.lua;
                return s;
            }
            l = Lua.FromIntPtr(L);
            return states[l.MainThread.Handle];
        }

        internal static void Get(Lua l, int reference) { l.RawGetInteger(LuaRegistry.Index, reference); }

        static int Log(IntPtr L)
        {
            UnityEngine.Debug.Log(ToLua.ToString(L, 1));
            return 0;
        }

        void PushC(Lua l, LuaCSFunction f)
        {
            KeraLua.LuaFunction k = p =>
            {
                try { return f(p); }
                catch (Exception e) { return LuaDLL.toluaL_exception(p, e); }
            };
            keep.Add(k);
            l.PushCFunction(k);
        }

        void PushWrapped(LuaCSFunction f)
        {
            Get(lua, wrapRef);
            PushC(lua, f);
            lua.Call(1, 1);
        }

        // ---- modules, classes, enums ----

        /// <summary>Opens a module table inside the current one; null is the global table.</summary>
        public void BeginModule(string name)
        {
            if (name == null)
            {
                modules.Push((int)LuaRegistryIndex.Globals);
                return;
            }
            Get(lua, modules.Count == 0 ? (int)LuaRegistryIndex.Globals : modules.Peek());
            lua.PushString(name);
            if (lua.RawGet(-2) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushString(name);
                lua.PushCopy(-2);
                lua.RawSet(-4);
            }
            modules.Push(lua.Ref(LuaRegistry.Index));
            lua.Pop(1);
        }

        public void EndModule()
        {
            int r = modules.Pop();
            if (r != (int)LuaRegistryIndex.Globals)
                lua.Unref(LuaRegistry.Index, r);
        }

        /// <summary>
        /// Starts (or reopens) the class table of t, which is also the metatable of its instances,
        /// and publishes it in the current module as name (default: the type's name). Members not
        /// found on it are looked up on the nearest registered class of baseType's chain.
        /// </summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (!classes.TryGetValue(t, out current))
            {
                lua.NewTable();
                lua.NewTable();
                lua.SetField(-2, ".get");
                lua.NewTable();
                lua.SetField(-2, ".set");
                current = classes[t] = lua.Ref(LuaRegistry.Index);
            }
            bases[t] = baseType;
            if (modules.Count == 0)
                return;
            Get(lua, modules.Peek());
            lua.PushString(name ?? ClassName(t));
            Get(lua, current);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        public void EndClass()
        {
            Get(lua, finishRef);
            Get(lua, current);
            lua.Call(1, 0);
            metas.Clear();
            foreach (var pair in bases)
            {
                Get(lua, classes[pair.Key]);
                lua.PushString(".base");
                lua.PushNil();
                for (var b = pair.Value; b != null; b = b.BaseType)
                    if (b != pair.Key && classes.TryGetValue(b, out int r))
                    {
                        lua.Pop(1);
                        Get(lua, r);
                        break;
                    }
                lua.RawSet(-3);
                lua.Pop(1);
            }
        }

        public void BeginEnum(Type t) { BeginClass(t, null); }

        public void EndEnum() { EndClass(); }

        /// <summary>A function of the class (static: Cls.F(...), instance: obj:F(...)); "New" and "__eq"/"__tostring" too.</summary>
        public void RegFunction(string name, LuaCSFunction f)
        {
            Get(lua, current);
            lua.PushString(name);
            PushWrapped(f);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        /// <summary>A property: get is called with the object (or class table) at 1, set with the value at 2.</summary>
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            foreach (var (table, f) in new[] { (".get", get), (".set", set) })
            {
                if (f == null)
                    continue;
                Get(lua, current);
                lua.GetField(-1, table);
                lua.PushString(name);
                PushWrapped(f);
                lua.RawSet(-3);
                lua.Pop(2);
            }
        }

        static string ClassName(Type t)
        {
            if (!t.IsGenericType)
                return t.Name;
            return t.Name.Substring(0, t.Name.IndexOf('`')) + "_" + string.Join("_", t.GetGenericArguments().Select(a => a.Name));
        }

        // ---- objects: one userdata per object (enums by value), kept in a weak table ----

        internal void PushObject(Lua l, object o)
        {
            var t = o.GetType();
            bool shared = !t.IsValueType || t.IsEnum;
            if (shared && ids.TryGetValue(o, out int id))
            {
                Get(l, uboxRef);
                if (l.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(2);
            }
            id = nextId++;
            objects[id] = o;
            if (shared)
                ids[o] = id;
            IntPtr p = l.NewUserData(8);
            Marshal.WriteInt32(p, id);
            Marshal.WriteInt32(p, 4, Magic);
            Get(l, Meta(t));
            l.SetMetaTable(-2);
            if (shared)
            {
                Get(l, uboxRef);
                l.PushCopy(-2);
                l.RawSetInteger(-2, id);
                l.Pop(1);
            }
        }

        int Meta(Type t)
        {
            if (!metas.TryGetValue(t, out int r))
            {
                var x = t;
                while (!classes.TryGetValue(x, out r))
                    x = x.BaseType == typeof(object) && typeof(System.Collections.IList).IsAssignableFrom(t) ? typeof(System.Collections.IList) : x.BaseType ?? typeof(object);
                metas[t] = r;
            }
            return r;
        }

        int Id(Lua l, int pos)
        {
            if (l.Type(pos) != LuaType.UserData || l.RawLen(pos) != 8)
                return 0;
            IntPtr p = l.ToUserData(pos);
            return Marshal.ReadInt32(p, 4) == Magic ? Marshal.ReadInt32(p) : 0;
        }

        internal object ToObject(Lua l, int pos)
        {
            objects.TryGetValue(Id(l, pos), out var o);
            return o;
        }

        internal void SetBack(Lua l, int pos, object o)
        {
            int id = Id(l, pos);
            if (id != 0)
                objects[id] = o;
        }

        static int Gc(IntPtr L)
        {
            var s = Get(L, out var l);
            int id = s.Id(l, 1);
            if (s.objects.Remove(id, out var o) && s.ids.TryGetValue(o, out int i) && i == id)
                s.ids.Remove(o);
            return 0;
        }

        sealed class Identity : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return a.GetType().IsValueType ? a.Equals(b) : ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return o.GetType().IsValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o); }
        }

        /// <summary>Any Lua value as C#: nil null, bool, number double, string, table LuaTable, function LuaFunction, userdata its object.</summary>
        internal object ToVar(Lua l, int pos)
        {
            switch (l.Type(pos))
            {
                case LuaType.Boolean: return l.ToBoolean(pos);
                case LuaType.Number: return l.ToNumber(pos);
                case LuaType.String: return l.ToString(pos, false);
                case LuaType.Table: return new LuaTable(this, l, pos);
                case LuaType.Function: return new LuaFunction(this, l, pos);
                case LuaType.UserData: return ToObject(l, pos);
                default: return null;
            }
        }

        /// <summary>A registry reference to the value at pos; frees those of collected LuaFunction/LuaTable objects first.</summary>
        internal int Ref(Lua l, int pos)
        {
            while (released.TryDequeue(out int r))
                lua.Unref(LuaRegistry.Index, r);
            l.PushCopy(pos);
            return l.Ref(LuaRegistry.Index);
        }

        // ---- running code ----

        /// <summary>Pushes the error handler; then push the function and its arguments and call PCall.</summary>
        internal int BeginCall()
        {
            int top = lua.GetTop();
            Get(lua, handlerRef);
            return top;
        }

        /// <summary>Calls the function above the handler at top + 1 with nargs arguments; results as C# values.</summary>
        internal object[] PCall(int top, int nargs)
        {
            try
            {
                if (lua.PCall(nargs, -1, top + 1) != LuaStatus.OK)
                {
                    string m = lua.ToString(-1, false) ?? "error object is not a string";
                    int i = m.IndexOf("\nstack traceback:", StringComparison.Ordinal);
                    throw i < 0 ? new LuaException(m) : new LuaException(m.Substring(0, i), m.Substring(i + 1));
                }
                var r = new object[lua.GetTop() - top - 1];
                for (int i = 0; i < r.Length; i++)
                    r[i] = ToVar(lua, top + 2 + i);
                return r;
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        object[] Run(byte[] chunk, string name)
        {
            int top = BeginCall();
            if (lua.LoadBuffer(chunk, name) != LuaStatus.OK)
            {
                string m = lua.ToString(-1, false);
                lua.SetTop(top);
                throw new LuaException(m);
            }
            return PCall(top, 0);
        }

        public object[] DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            return Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        /// <summary>Runs a file found through the search paths (".lua" may be left out), or a full path.</summary>
        public object[] DoFile(string fileName)
        {
            string name = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
            string path = File.Exists(fileName) ? fileName
                : searchPaths.Select(d => Path.Combine(d, name)).FirstOrDefault(File.Exists);
            if (path == null)
                throw new LuaException("cannot open " + fileName);
            return Run(File.ReadAllBytes(path), "@" + name);
        }

        /// <summary>Adds dir + "/?.lua" to package.path; folders added first are searched first.</summary>
        public void AddSearchPath(string dir)
        {
            dir = dir.TrimEnd('/', '\\');
            if (searchPaths.Contains(dir))
                return;
            searchPaths.Add(dir);
            lua.GetGlobal("package");
            lua.PushString(string.Join(";", searchPaths.Select(d => d + "/?.lua")));
            lua.SetField(-2, "path");
            lua.Pop(1);
        }

        object Lookup(string name)
        {
            int top = BeginCall();
            Get(lua, pathRef);
            lua.PushString(name);
            return PCall(top, 1).FirstOrDefault();
        }

        /// <summary>A global function by its (dotted) name, e.g. "AppPauseUtil.OnApplicationPause"; null if none.</summary>
        public LuaFunction GetFunction(string name) { return Lookup(name) as LuaFunction; }

        public LuaTable GetTable(string name) { return Lookup(name) as LuaTable; }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            IntPtr handle = lua.Handle;
            lua.Dispose();
            states.Remove(handle);
            keep.Clear();
            objects.Clear();
            ids.Clear();
        }
    }
}
