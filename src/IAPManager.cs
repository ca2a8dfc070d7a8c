/*
 * Sells and restores one non-consumable no-ads product through Unity IAP. Start initializes
 * purchasing only while no controller is stored, and the controller fields are static, so they
 * outlive this object. Start also wires the buy buttons when ads aren't yet removed. Unity IAP
 * calls OnInitialized to store the controller and extensions. BuyProductID then starts a purchase,
 * and ProcessPurchase, or OnPurchaseFailed on a duplicate transaction, disables ads, hides the
 * panel button and sends the receipt to analytics. RestorePurchases runs only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.Purchasing.Extension;

public class IAPManager : MonoBehaviour, IStoreListener {

    #region buttons anyw
    [SerializeField]
    Button noAdsButtonAndroid;
    [SerializeField]
    Button noAdsButtonIOS;
    [SerializeField]
    Button restorePurchasesButton;

    [SerializeField]
    Button openAdsPanelButton;

    [SerializeField]
    GameObject noAdsPanel;
    #endregion

    #region private variables
    #region IAP PRIVATE
    /// <summary>
    /// Cross-store product ID; InitializePurchasing maps it to the store-specific names below.
    /// </summary>
    public static string kProductIDNoAds = "noadspurchase";
    static string kProductNameIOSNoAds = "removeads";
    static string kProductNameGooglePlayNoAds = "diagonalhell.purchaseproducts.disableads";
    #endregion
    #region STORE RELATED VARIABLES
    /// <summary>
    /// Static, so a purchasing setup done once is reused by later instances instead of being
    /// initialized again.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    #endregion

    #endregion


    void Start() {
        if (m_StoreController == null) {
            InitializePurchasing();
        }


        // The iOS button's parent is always hidden and the Android one shown here, so on this path
        // only the Android button is visible.
        if (AdsManager.adsRemoved) {
            openAdsPanelButton.gameObject.SetActive(false);
        } else {
            //in case iphone version
            noAdsButtonIOS.transform.parent.gameObject.SetActive(false);
            noAdsButtonAndroid.transform.parent.gameObject.SetActive(true);
            openAdsPanelButton.gameObject.SetActive(true);

            noAdsButtonAndroid.onClick.AddListener(() => {
                BuyNoAds();

            });

            noAdsButtonIOS.onClick.AddListener(() => {
                BuyNoAds();

            });
        }
    }


    #region No ADS IAP Related

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // The IDs map each store name to its own product name, while purchases and callbacks use
        // kProductIDNoAds.
        builder.AddProduct(kProductIDNoAds, ProductType.NonConsumable, new IDs(){
				{kProductNameIOSNoAds,"AppleAppStore"},
                { kProductNameGooglePlayNoAds, GooglePlay.Name }
});
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both are assigned together in OnInitialized, so either being null means initialization
    /// hasn't succeeded yet.
    /// </summary>
    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNoAds() {
        BuyProductID(kProductIDNoAds);

    }

    void BuyProductID(string productId) {

        if (IsInitialized()) {
            Product product = m_StoreController.products.WithID(productId);

            // WithID can return null for an unknown ID, and a product the store lists as
            // unavailable is also refused.
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            } else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        } else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }



    public void RestorePurchases() {

        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback reports only whether the restore ran; each restored product arrives
            // through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returns Complete for every product, recognized or not, so the store finishes the transaction
    /// in each case.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        if (string.Equals(args.purchasedProduct.definition.id, kProductIDNoAds, StringComparison.Ordinal)) {

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AdsManager.DisableAdsForever();
            openAdsPanelButton.gameObject.SetActive(false);

            GameAnalizer.Send_PurchaseNoAdsInfo(args.purchasedProduct.receipt);
        } else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }





    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        // A duplicate transaction for the no-ads product is treated as proof it is owned and is
        // handled like a successful purchase.
        if (failureReason == PurchaseFailureReason.DuplicateTransaction) {
            if (string.Equals(product.definition.id, kProductIDNoAds, StringComparison.Ordinal)) {

                Debug.Log(string.Format("ProcessPurchase: PASS. Workaround to the duplicateTransaction error. Product: '{0}'", product.definition.id));
                AdsManager.DisableAdsForever();
                openAdsPanelButton.gameObject.SetActive(false);

                GameAnalizer.Send_PurchaseNoAdsInfo(product.receipt);
            }
        }
    }
    #endregion




}
