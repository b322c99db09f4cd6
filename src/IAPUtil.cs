using UnityEngine;
using UnityEngine.Purchasing;
using LuaInterface;
using System.Collections.Generic;

/// <summary>
/// Google(iOS)内购工具
/// </summary>
public class IAPUtil : IStoreListener
{
    private static IAPUtil m_IAPUtil;

    /// <summary>
    /// 商品列表
    /// </summary>
    private Dictionary<string, ProductType> m_ProductMap;
    /// <summary>
    /// 购买回调
    /// </summary>
    private LuaFunction m_LuaCallback;

    public static IAPUtil Instance
    {
        get
        {
            if (m_IAPUtil == null)
            {
                m_IAPUtil = new IAPUtil();
            }
            return m_IAPUtil;
        }
    }
    private IAPUtil() { }

    private void Log(string log)
    {
        Debug.Log("IAP:" + log);
    }

    /// <summary>
    /// Static, so they stay set across instances; IsInitialized needs both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitializePurchasing()
    {
        Log("尝试初始化");
        if (IsInitialized())
        {
            Log("已经初始化");
           
            return;
        }

        // RegisterProducts must be called first; without a product map, initialization is skipped
        // and nothing retries it.
        if (m_ProductMap == null)
        {
            Log("找不到商品列表");
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Every product is added with the type chosen by the scripts.
        foreach (var item in m_ProductMap)
        {
            // Add a product to sell / restore by way of its identifier.
            builder.AddProduct(item.Key, item.Value);
        }
        Log("执行初始化");
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 初始化成功
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. 采购已成功初始化。
        Log("初始化成功");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features. 
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// 初始化失败
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check inititializationFailureReason for more information.
        Log(string.Format("初始化失败 原因:{0}", error));
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // On any platform other than Android a failure is only logged, and the script callback is
        // never called.
        string productId = product.definition.id;
        Log(string.Format("商品购买失败 商品ID:{0} 原因:{1}", productId, failureReason));
        if (Application.platform == RuntimePlatform.Android)
        {
            // A pending earlier purchase is confirmed and reported to the script as a success,
            // with its transaction id, receipt and currency.
            if (failureReason == PurchaseFailureReason.ExistingPurchasePending)
            {
                m_StoreController.ConfirmPendingPurchase(product);
                string tid = product.transactionID;
                string receipt = product.receipt;
                string currency = product.metadata.isoCurrencyCode;

                m_LuaCallback.Call(true, productId, tid, receipt, currency);
                Debug.Log("补单" + productId);
            }
            else
            {
                // This branch sits inside the Android check, so the editor condition cannot be
                // true here.
                if (failureReason == PurchaseFailureReason.DuplicateTransaction && Application.platform == RuntimePlatform.WindowsEditor)
                {
                    UnityPurchasing.ClearTransactionLog();
                }

                // Failures report only false and the product id, with no receipt fields.
                m_LuaCallback.Call(false, productId);

                Debug.Log("购买失败 failureReason=" + failureReason.ToString() + " transactionID=" + product.transactionID + "\n" + product.ToString());
            }
        }
    }

    /// <summary>
    /// 购买成功
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Log(string.Format("商品购买成功 商品ID:{0}", args.purchasedProduct.definition.id));
        string productId = args.purchasedProduct.definition.id;
 
            // The transaction id and receipt are read from the same product so that they belong to
            // the same purchase.
            string tid = args.purchasedProduct.transactionID; //交易id需要和receipt一致
            string receipt = args.purchasedProduct.receipt;
            string currency = args.purchasedProduct.metadata.isoCurrencyCode;
            // The purchase is confirmed before the script sees it, and Complete is returned, so
            // the store does not deliver it again.
            m_StoreController.ConfirmPendingPurchase(args.purchasedProduct);
            m_LuaCallback.Call(true, productId, tid, receipt, currency);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 购买请求
    /// </summary>
    public void BuyProductId(string productId, string payload)
    {
        Log(string.Format("尝试购买商品 商品ID:{0} 附加:{1}", productId, payload));
        // Without a store the call starts another initialization and reports failure right away;
        // the purchase is not retried after initialization.
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // ... and the product is in stock:
            if (product != null && product.availableToPurchase)
            {
                Log(string.Format("发送购买请求 商品ID:{0}", product.definition.id));
                Log("productID:" + productId + " payload:" + payload);
                m_StoreController.InitiatePurchase(product, payload);
            }
            // Otherwise ...
            else
            {
                // A missing or unavailable product is only logged; the script callback is not
                // called, so the script gets no answer.
                if (product == null)
                {
                    Log(string.Format("未找到商品 商品ID:{0}", productId));
                }
                else if (!product.availableToPurchase)
                {
                    Log(string.Format("商品不可购买 商品ID:{0}", product.definition.id));
                }
            }
        }
        else
        {
            Log("Google支付SDK未初始化，购买失败");
            InitializePurchasing();//尝试再次初始化
            m_LuaCallback.Call(false, productId);
        }
    }

    public void ConsumePurchase()
    {
    }

    /// <summary>
    /// Each call replaces the whole product map, and it takes effect only if made before
    /// initialization succeeds.
    /// </summary>
    public void RegisterProducts(LuaTable productTable)
    {
        Log("注册商品");
        //需要控制器设定覆盖返回的商品列表 默认的可消耗类型不可获得历史订单
        m_ProductMap = new Dictionary<string, ProductType>();
        Dictionary<string, ProductType> productTypeMap = new Dictionary<string, ProductType>();
        productTypeMap.Add("Consumable", ProductType.Consumable);
        productTypeMap.Add("NonConsumable", ProductType.NonConsumable);
        productTypeMap.Add("Subscription", ProductType.Subscription);

        LuaDictTable<string, string> pt = productTable.ToDictTable<string, string>();

        foreach (LuaDictEntry<string, string> item in pt)
        {
            string productId = item.Key;
            string productType = item.Value;
            // The type name must be exactly Consumable, NonConsumable or Subscription; any other
            // value throws KeyNotFoundException.
            var uniplayProductType = productTypeMap[productType];
            // A product id repeated in the table throws on Add.
            m_ProductMap.Add(productId, uniplayProductType);
        }
    }

    /// <summary>
    /// One shared callback serves every purchase result, including confirmed pending purchases.
    /// </summary>
    public void RegisterCallback(LuaFunction function)
    {
        m_LuaCallback = function;
    }
}
