// Stand-in for the Prime31 in-app billing plug-in (the Google Play store), which can't be had here
// and is not rebuilt: set-up succeeds at once, the product list is made from the ids asked for, and
// a purchase answers unpaid. Only a test's own call may set PurchasesPay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class IAPProduct
    {
        public string productId;

        public override string ToString()
        {
            return productId;
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

        internal static void BillingSupported()
        {
            if (billingSupportedEvent != null)
                billingSupportedEvent();
        }

        internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
                consumePurchaseSucceededEvent(purchase);
        }
    }

    public static class IAP
    {
        public static bool PurchasesPay;

        public static void init(string androidPublicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            List<IAPProduct> products = new List<IAPProduct>();
            foreach (string sku in androidSkus)
                products.Add(new IAPProduct { productId = sku });
            completionHandler(products);
        }

        public static void purchaseConsumableProduct(string productId, Action<bool> completion)
        {
            if (PurchasesPay)
                GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase { productId = productId });
            completion(PurchasesPay);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is string || !(obj is IEnumerable))
            {
                Debug.Log(obj);
                return;
            }
            foreach (object item in (IEnumerable)obj)
                Debug.Log(item);
        }
    }
}
