/// <summary>
/// Exposes an IAPUtil object to Lua scripts through the tolua binding layer. Register opens a Lua
/// class entry for IAPUtil, binds each Lua-visible name to a static callback and adds a read-only
/// Instance field, and it must run against a LuaState before Lua code can use any of these names.
/// Each callback reads its arguments from the Lua stack, with the IAPUtil receiver in slot 1, and
/// forwards them to the same-named IAPUtil method. It then pushes any return value and returns how
/// many values it pushed. An exception thrown along the way is caught and handed to
/// toluaL_exception rather than escaping into the native Lua caller.
/// </summary>
public class IAPUtilWrap {

    public static void Register(LuaInterface.LuaState L)
    {
        // The entries between BeginClass and EndClass attach to IAPUtil's Lua class, and object is
        // given as its base type.
        L.BeginClass(typeof(IAPUtil), typeof(object), null);
        L.RegFunction("InitializePurchasing", (LuaInterface.LuaCSFunction)IAPUtilWrap.InitializePurchasing);
        L.RegFunction("OnInitialized", (LuaInterface.LuaCSFunction)IAPUtilWrap.OnInitialized);
        L.RegFunction("OnInitializeFailed", (LuaInterface.LuaCSFunction)IAPUtilWrap.OnInitializeFailed);
        L.RegFunction("OnPurchaseFailed", (LuaInterface.LuaCSFunction)IAPUtilWrap.OnPurchaseFailed);
        L.RegFunction("ProcessPurchase", (LuaInterface.LuaCSFunction)IAPUtilWrap.ProcessPurchase);
        L.RegFunction("BuyProductId", (LuaInterface.LuaCSFunction)IAPUtilWrap.BuyProductId);
        L.RegFunction("ConsumePurchase", (LuaInterface.LuaCSFunction)IAPUtilWrap.ConsumePurchase);
        L.RegFunction("RegisterProducts", (LuaInterface.LuaCSFunction)IAPUtilWrap.RegisterProducts);
        L.RegFunction("RegisterCallback", (LuaInterface.LuaCSFunction)IAPUtilWrap.RegisterCallback);
        // __tostring makes Lua's tostring on an IAPUtil value go through ToLua.op_ToString.
        L.RegFunction("__tostring", (LuaInterface.LuaCSFunction)LuaInterface.ToLua.op_ToString);
        // A null setter leaves Instance read-only from Lua: reading it calls get_Instance, but no
        // setter callback exists for an assignment to reach.
        L.RegVar("Instance", (LuaInterface.LuaCSFunction)IAPUtilWrap.get_Instance, (LuaInterface.LuaCSFunction)null);
        L.EndClass();
    }

    /// <summary>
    /// The attribute marks this static method as callable from native Lua code, which ahead-of-time
    /// compiled builds need for methods passed as LuaCSFunction; every callback in this file
    /// carries it for the same reason.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int InitializePurchasing(System.IntPtr L)
    {
        int result;
        try
        {
            // Exactly one argument is required, the receiver, which Lua supplies as slot 1 when
            // the method is called with colon syntax such as util:InitializePurchasing().
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            iaputil.InitializePurchasing();
            // Returning 0 tells Lua this call produced no results.
            result = 0;
        }
        catch (System.Exception e)
        {
            // The exception goes to toluaL_exception with no object attached, and its return value
            // becomes this callback's result.
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OnInitialized(System.IntPtr L)
    {
        int result;
        try
        {
            // Three slots are expected: the receiver, the store controller and the extension
            // provider, and CheckObject checks each against its expected type.
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            UnityEngine.Purchasing.IStoreController controller = (UnityEngine.Purchasing.IStoreController)LuaInterface.ToLua.CheckObject<UnityEngine.Purchasing.IStoreController>(L, 2);
            UnityEngine.Purchasing.IExtensionProvider o = (UnityEngine.Purchasing.IExtensionProvider)LuaInterface.ToLua.CheckObject<UnityEngine.Purchasing.IExtensionProvider>(L, 3);
            iaputil.OnInitialized(controller, o);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OnInitializeFailed(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            // Enum arguments use the non-generic CheckObject with the enum's Type and are unboxed
            // by the cast; the purchase failure reason below is read the same way.
            UnityEngine.Purchasing.InitializationFailureReason reason = (UnityEngine.Purchasing.InitializationFailureReason)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Purchasing.InitializationFailureReason));
            iaputil.OnInitializeFailed(reason);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OnPurchaseFailed(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            UnityEngine.Purchasing.Product item = (UnityEngine.Purchasing.Product)LuaInterface.ToLua.CheckObject<UnityEngine.Purchasing.Product>(L, 2);
            UnityEngine.Purchasing.PurchaseFailureReason reason = (UnityEngine.Purchasing.PurchaseFailureReason)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.Purchasing.PurchaseFailureReason));
            iaputil.OnPurchaseFailed(item, reason);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int ProcessPurchase(System.IntPtr L)
    {
        int result;
        try
        {
            // Apart from the Instance getter, this is the only callback here that hands a value
            // back to Lua.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            UnityEngine.Purchasing.PurchaseEventArgs e = (UnityEngine.Purchasing.PurchaseEventArgs)LuaInterface.ToLua.CheckObject<UnityEngine.Purchasing.PurchaseEventArgs>(L, 2);
            UnityEngine.Purchasing.PurchaseProcessingResult obj = iaputil.ProcessPurchase(e);
            // The PurchaseProcessingResult is pushed onto the stack, and the 1 returned below
            // tells Lua there is exactly one result to take.
            LuaInterface.ToLua.Push(L, obj);
            result = 1;
        }
        catch (System.Exception e2)
        {
            // The catch variable is named e2 because e already holds the purchase arguments in
            // this method.
            result = LuaInterface.LuaDLL.toluaL_exception(L, e2, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int BuyProductId(System.IntPtr L)
    {
        int result;
        try
        {
            // A Lua call must pass productId and developerPayload after the receiver; any other
            // argument count fails this check.
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            string productId = LuaInterface.ToLua.CheckString(L, 2);
            string developerPayload = LuaInterface.ToLua.CheckString(L, 3);
            iaputil.BuyProductId(productId, developerPayload);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int ConsumePurchase(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            iaputil.ConsumePurchase();
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int RegisterProducts(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            // The product list stays a LuaTable here, and reading its contents is left to
            // IAPUtil.RegisterProducts.
            LuaInterface.LuaTable productStr = LuaInterface.ToLua.CheckLuaTable(L, 2);
            iaputil.RegisterProducts(productStr);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int RegisterCallback(System.IntPtr L)
    {
        int result;
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            IAPUtil iaputil = (IAPUtil)LuaInterface.ToLua.CheckObject<IAPUtil>(L, 1);
            // The Lua function is wrapped as a LuaFunction reference and handed unchanged to
            // IAPUtil.RegisterCallback.
            LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
            iaputil.RegisterCallback(func);
            result = 0;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int get_Instance(System.IntPtr L)
    {
        int result;
        try
        {
            // No argument count is checked: the field getter reads the static IAPUtil.Instance
            // without consulting the stack and pushes it as one result.
            LuaInterface.ToLua.PushObject(L, IAPUtil.Instance);
            result = 1;
        }
        catch (System.Exception e)
        {
            result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
        }
        return result;
    }
}
