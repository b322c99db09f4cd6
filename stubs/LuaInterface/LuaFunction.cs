// Stands in for ToLua's LuaFunction and LuaTable: C# handles on Lua values, held by registry references.
using System;
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A registry reference to a Lua value; Dispose (or garbage collection) releases it.</summary>
    public abstract partial class LuaBaseRef : IDisposable
    {
        internal readonly LuaState state;
        int reference;

        internal LuaBaseRef(LuaState state, Lua l, int pos)
        {
            this.state = state;
            reference = state.Ref(l, pos);
        }

        ~LuaBaseRef()
        {
            if (reference > 0 && !state.disposed)
                state.released.Enqueue(reference);
        }

        internal void PushRef(Lua l) { LuaState.Get(l, reference); }

        internal bool Alive { get { return reference > 0 && !state.disposed; } }

        public void Dispose()
        {
            if (Alive)
                state.lua.Unref(LuaRegistry.Index, reference);
            reference = 0;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A Lua function. Two LuaFunction objects for the same Lua function are Equal (same hash code).
    /// Calls run in protected mode: a Lua error becomes a LuaException. After the state is disposed,
    /// calls do nothing and return null.
    /// </summary>
    public partial class LuaFunction : LuaBaseRef
    {
        readonly IntPtr function;
        int pcallTop = -1;

        internal LuaFunction(LuaState state, Lua l, int pos) : base(state, l, pos) { function = l.ToPointer(pos); }

        /// <summary>Calls with the arguments pushed as ToLua.Push does; results as objects (numbers as double).</summary>
        public object[] Call(params object[] args)
        {
            if (!Alive)
                return null;
            args = args ?? new object[0];
            var l = state.lua;
            l.CheckStack(args.Length + 3);
            int top = state.BeginCall();
            PushRef(l);
            foreach (var a in args)
                ToLua.Push(l.Handle, a);
            return state.PCall(top, args.Length);
        }

        public object[] Call<T1>(T1 arg1) { return Call(new object[] { arg1 }); }

        public object[] Call<T1, T2>(T1 arg1, T2 arg2) { return Call(new object[] { arg1, arg2 }); }

        /// <summary>BeginPCall(); Push(arg)...; PCall(); EndPCall(): the step-by-step form of Call.</summary>
        public void BeginPCall()
        {
            if (!Alive)
                return;
            pcallTop = state.BeginCall();
            PushRef(state.lua);
        }

        public void Push(object arg)
        {
            if (pcallTop < 0)
                return;
            state.lua.CheckStack(4);
            ToLua.Push(state.lua.Handle, arg);
        }

        public void PCall()
        {
            if (pcallTop >= 0)
                state.PCall(pcallTop, state.lua.GetTop() - pcallTop - 2);
        }

        public void EndPCall()
        {
            if (pcallTop >= 0 && Alive)
                state.lua.SetTop(pcallTop);
            pcallTop = -1;
        }

        /// <summary>A delegate of type T calling this function, made by the factory registered with DelegateTraits&lt;T&gt;.Init.</summary>
        public T ToDelegate<T>() where T : Delegate { return (T)ToLua.MakeDelegate(typeof(T), this); }

        public override bool Equals(object o) { return o is LuaFunction f && f.state == state && f.function == function; }

        public override int GetHashCode() { return function.GetHashCode(); }
    }

    /// <summary>A Lua table; the indexers read and write raw (no metamethods), values as in ToLua.ToVarObject.</summary>
    public partial class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, Lua l, int pos) : base(state, l, pos) { }

        object Get(Action<Lua> pushKey)
        {
            if (!Alive)
                return null;
            var l = state.lua;
            PushRef(l);
            pushKey(l);
            l.RawGet(-2);
            var v = state.ToVar(l, -1);
            l.Pop(2);
            return v;
        }

        void Set(Action<Lua> pushKey, object value)
        {
            if (!Alive)
                return;
            var l = state.lua;
            PushRef(l);
            pushKey(l);
            ToLua.Push(l.Handle, value);
            l.RawSet(-3);
            l.Pop(1);
        }

        public object this[string key]
        {
            get { return Get(l => l.PushString(key)); }
            set { Set(l => l.PushString(key), value); }
        }

        public object this[int key]
        {
            get { return Get(l => l.PushInteger(key)); }
            set { Set(l => l.PushInteger(key), value); }
        }

        /// <summary>The values at 1..n.</summary>
        public object[] ToArray()
        {
            var l = state.lua;
            PushRef(l);
            var items = ToLua.Items(state, l, -1).ToArray();
            l.Pop(1);
            return items;
        }

        /// <summary>All key/value pairs, converted to K and V.</summary>
        public LuaDictTable<K, V> ToDictTable<K, V>()
        {
            var l = state.lua;
            var entries = new List<LuaDictEntry<K, V>>();
            PushRef(l);
            l.PushNil();
            while (l.Next(-2))
            {
                entries.Add(new LuaDictEntry<K, V>((K)ToLua.ChangeType(state.ToVar(l, -2), typeof(K)), (V)ToLua.ChangeType(state.ToVar(l, -1), typeof(V))));
                l.Pop(1);
            }
            l.Pop(1);
            return new LuaDictTable<K, V>(entries);
        }
    }

    public partial class LuaDictTable<K, V> : IEnumerable<LuaDictEntry<K, V>>
    {
        readonly List<LuaDictEntry<K, V>> entries;

        internal LuaDictTable(List<LuaDictEntry<K, V>> entries) { this.entries = entries; }

        public IEnumerator<LuaDictEntry<K, V>> GetEnumerator() { return entries.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial struct LuaDictEntry<K, V>
    {
        public K Key { get; }
        public V Value { get; }

        public LuaDictEntry(K key, V value)
        {
            Key = key;
            Value = value;
        }
    }
}
