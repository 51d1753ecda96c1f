/*
 * Sets up Unity IAP with one non-consumable ad-removal product and five consumable coin packs, and
 * grants their contents. Start registers the products and begins initialization. The store then
 * calls OnInitialized, which keeps the controller that purchases and price display need. SetPrice
 * fills the price labels two seconds after Start, and ProcessPurchase adds coins or stores the
 * ad-removal flag before refreshing the home coin label.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

public class IAPManager : MonoBehaviour, IStoreListener
{
    IStoreController controller;
    IExtensionProvider extensions;

    public Text[] priceText;

    //CREATE INAPPS AND ADD ID'S 
    public string item1 = "coinpack1";
    public string item2 = "coinpack2";
    public string item3 = "coinpack3";
    public string item4 = "coinpack4";
    public string item5 = "coinpack5";
    public string noads = "noads";

    /// <summary>
    /// Last product id passed to OnPurchaseClicked, shared statically.
    /// </summary>
    public static string productID;

    public GameObject uiManager, euConsentPanel;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //SET PRODUCT ID AND TYPE HERE
        builder.AddProduct(noads, ProductType.NonConsumable);
        builder.AddProduct(item1, ProductType.Consumable);
        builder.AddProduct(item2, ProductType.Consumable);
        builder.AddProduct(item3, ProductType.Consumable);
        builder.AddProduct(item4, ProductType.Consumable);
        builder.AddProduct(item5, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);

        // Initialization completes asynchronously through OnInitialized, so this block runs only
        // if controller is already set.
        if (controller != null)
        {
            foreach (Product product in controller.products.all)
            {
                Debug.Log(product.metadata.localizedTitle);
                Debug.Log(product.metadata.localizedDescription);
                Debug.Log(product.metadata.localizedPriceString);
            }
        }

        Invoke("SetPrice", 2f);

    }

    /// <summary>
    /// Fills priceText by position in controller.products.all, so it needs a label for each
    /// product. It relies on initialization finishing within the two second delay.
    /// </summary>
    void SetPrice()
    {
        int counter = 0;

        foreach (Product product in controller.products.all)
        {
            Debug.Log(product.metadata.localizedTitle);
            Debug.Log(product.metadata.localizedDescription);
            Debug.Log(product.metadata.localizedPriceString);

            priceText[counter].text = product.metadata.localizedPriceString;
            counter++;
        }
    }

    //fired automatically upon initialize success
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Restores earlier App Store purchases. The callback ignores the result, and restored
        // purchases arrive through ProcessPurchase.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
            if (result) { } else { }
        });
        this.controller = controller;
        this.extensions = extensions;
    }

    //failure of initialize
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    //UI button
    public void OnPurchaseClicked(string productId)
    {
        // Requires finished initialization; the outcome arrives later through ProcessPurchase or
        // OnPurchaseFailed.
        controller.InitiatePurchase(productId);
        productID = productId;
    }

    // Activate
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Coin amounts per pack: item1 gives 9, item2 20, item3 35, item4 70 and item5 170.
        if (String.Equals(e.purchasedProduct.definition.id, item1, StringComparison.Ordinal))
        {
            uiManager.GetComponent<UIManager>().SaveCoin(9f);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, item2, StringComparison.Ordinal))
        {
            uiManager.GetComponent<UIManager>().SaveCoin(20f);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, item3, StringComparison.Ordinal))
        {
            uiManager.GetComponent<UIManager>().SaveCoin(35f);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, item4, StringComparison.Ordinal))
        {
            uiManager.GetComponent<UIManager>().SaveCoin(70f);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, item5, StringComparison.Ordinal))
        {
            uiManager.GetComponent<UIManager>().SaveCoin(170f);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, noads, StringComparison.Ordinal))
        {
            // AdmobManager checks isAdsRemoved for the exact string "true" before showing banners
            // and interstitials.
            PlayerPrefs.SetString("isOpenedFirstTime", "true");
            PlayerPrefs.SetString("isAdsRemoved", "true");
            euConsentPanel.SetActive(false);
        }

        uiManager.GetComponent<UIManager>().SetCoinsText(uiManager.GetComponent<UIManager>().homeCoinsText);

        // Complete tells the store the purchase is fully handled so it is not delivered again;
        // unknown ids grant nothing but still complete.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {

    }
}
