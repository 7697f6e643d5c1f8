/*
 * Wraps Prime31 in-app billing for five consumable packs. Init turns the short names into full
 * product IDs and starts the store. The store's billing-supported event then requests product
 * data, and Buy purchases a pack by index.
 */
using UnityEngine;
using Prime31;


public class Billing {
    static public bool Initialized = false;

    static public string[] Products = new string[] {"pack1", "pack2", "pack3", "pack4", "pack5"};

    static public void Init(string bundle, string googleKey) {
        for (int i = 0; i < Products.Length; i++)
        {
            // With bundle "b", "pack1" becomes "b.pack1"; the rewrite is done in place on the
            // shared static array.
            Products[i] = bundle + "." + Products[i];
        }
        GoogleIABManager.billingSupportedEvent += () =>
        {
            Debug.Log("IAPBilling init successful");
            RequestProductData();
        };

        GoogleIABManager.consumePurchaseSucceededEvent += ( purchase ) =>
        {
            Debug.Log("Consume success");
        };

        IAP.init( googleKey );
    }

    private static void RequestProductData() {
        Debug.Log("Start Request");
        // The same ID array is passed as both product lists; Initialized becomes true only once
        // the list arrives.
        IAP.requestProductData( Products, Products, ( productList ) => {
            Debug.Log( "Product list received" );
            Utils.logObject( productList );
            Initialized = true;

        } );
    }

    static public void Buy(int id, System.Action onSuccess, System.Action onFailed) {
        // id indexes Products, so valid ids run from 0 to 4.
        IAP.purchaseConsumableProduct(Products[id], (didSucceed) =>
        {
            Debug.Log("purchasing product " + id + " result: " + didSucceed);
            if(didSucceed) onSuccess();
            else 
                onFailed();
        });
    }

}
