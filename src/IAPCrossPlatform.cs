/*
 * Wraps the PhoneStore calls behind a single lazily made instance and reports every outcome
 * through static events. StartConnect replaces the product list from the store's answer;
 * TryPurchaseProduct checks a product against that list before asking the store to buy it;
 * RestorePurchases reports each earlier purchase and then success. Each store call returns an
 * error string, with null meaning success, so every event fires before its method returns. A
 * purchase tried before a successful StartConnect fails at once with NoProducts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPCrossPlatform {

    public enum PurchaseFailReason { NoProducts, ProductNotFound, Unknown }

    private static IAPCrossPlatform _instance;

    private List<IAPProduct> products = new List<IAPProduct>();

    public static event Action productRequestSucceededEvent;
    public static event Action<string> productRequestFailedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<PurchaseFailReason, string> purchaseFailedEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> purchaseFoundEvent;
    public static event Action restorePurchasesSucceededEvent;
    public static event Action<string> restorePurchasesFailedEvent;

    public bool purchaseInProgress { get; private set; }

    /// <summary>
    /// Made on the first call; the events are static, so handlers see results from any instance.
    /// </summary>
    public static IAPCrossPlatform Instance() {

        if (_instance == null) {
            _instance = new IAPCrossPlatform();
        }

        return _instance;
    }

    public void StartConnect(string[] productIDs) {
        string error;
        PhoneStore.Product[] answer = PhoneStore.RequestProducts(productIDs, out error);
        // A failed request leaves the old product list untouched; the list is cleared only when a
        // new answer comes, so earlier products stay purchasable.
        if (error != null) {
            if (productRequestFailedEvent != null) {
                productRequestFailedEvent(error);
            }
            return;
        }

        products.Clear();
        foreach (PhoneStore.Product storeProduct in answer) {
            IAPProduct product = new IAPProduct(storeProduct.id, storeProduct.title, storeProduct.description, storeProduct.price, storeProduct.currencySymbol);
            product.PrintOut();
            products.Add(product);
        }

        if (productRequestSucceededEvent != null) {
            productRequestSucceededEvent();
        }
    }

    public void TryPurchaseProduct(string productID) {
        if (products.Count == 0) {
            PurchaseFailed(PurchaseFailReason.NoProducts, "no products loaded");
            return;
        }
        // IDs must match exactly, case included.
        if (!products.Exists(product => product.productID == productID)) {
            PurchaseFailed(PurchaseFailReason.ProductNotFound, "product not found: " + productID);
            return;
        }

        purchaseInProgress = true;
        string error = PhoneStore.Purchase(productID);
        // The flag drops as soon as the store call returns, whether or not there was an error.
        purchaseInProgress = false;

        if (error == null) {
            if (purchaseSucceededEvent != null) {
                purchaseSucceededEvent(productID);
            }
        }
        else {
            PurchaseFailed(PurchaseFailReason.Unknown, error);
        }
    }

    public void RestorePurchases() {
        string error;
        string[] found = PhoneStore.Restore(out error);
        if (error != null) {
            if (restorePurchasesFailedEvent != null) {
                restorePurchasesFailedEvent(error);
            }
            return;
        }

        // purchaseFoundEvent fires once per returned ID, in the store's order, all before the
        // success event.
        foreach (string productID in found) {
            if (purchaseFoundEvent != null) {
                purchaseFoundEvent(productID);
            }
        }

        if (restorePurchasesSucceededEvent != null) {
            restorePurchasesSucceededEvent();
        }
    }

    private void PurchaseFailed(PurchaseFailReason reason, string error) {
        // Both pre-checks and store errors end here: each is logged with its reason, then raised.
        Debug.Log("#IAP: purchase failed (" + reason + "): " + error);
        if (purchaseFailedEvent != null) {
            purchaseFailedEvent(reason, error);
        }
    }
}
