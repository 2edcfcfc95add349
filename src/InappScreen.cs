/*
 * Runs in-app purchases for four consumable gem packs through Unity IAP. Init starts purchasing
 * once, and the store answers asynchronously in OnInitialized, which keeps the controller in
 * static fields shared by every instance and fills the price labels. BuyInApp maps a button number
 * to a product id and hands it to BuyProductID, which starts the store purchase. The currency is
 * granted only in ProcessPurchase, after the store reports the purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class InappScreen : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store stays initialized when this screen object is replaced; both fields are
    /// set only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public Text[] PriceText;

    /// <summary>
    /// These ids are registered in InitializePurchasing and matched ordinally in ProcessPurchase;
    /// their order also decides which PriceText slot shows each price.
    /// </summary>
    public static string IDConsumable2 = "gems_50";
    public static string IDConsumable3 = "gems_150";
    public static string IDConsumable4 = "gems_500";
    public static string IDConsumable5 = "gems_50_coins_1500";

	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Init()
	{
        // Only the controller is checked here; InitializePurchasing checks both references again
        // before building.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Each product has to be added to the builder, or WithID cannot find it later and
        // BuyProductID only logs a failure.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(IDConsumable2, ProductType.Consumable);
        builder.AddProduct(IDConsumable3, ProductType.Consumable);
        builder.AddProduct(IDConsumable4, ProductType.Consumable);
        builder.AddProduct(IDConsumable5, ProductType.Consumable);
        // Initialization finishes later through OnInitialized or OnInitializeFailed; until then
        // IsInitialized stays false.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable(string id)
    {
        BuyProductID(id);
    }

    public void BuyNonConsumable(string id)
    {
        BuyProductID(id);
    }

    /// <summary>
    /// Both BuyConsumable and BuyNonConsumable end here, so the product type plays no part in how a
    /// purchase starts.
    /// </summary>
    void BuyProductID(string productId)
    {
        // A button pressed before the store has answered is dropped with only a log line; no
        // purchase is queued.
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }

        Product product = m_StoreController.products.WithID(productId);
        // A product must be both known and available for purchase; otherwise nothing is bought.
        if (product != null && product.availableToPurchase)
        {
            // Currency is granted in ProcessPurchase once the store confirms the purchase.
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log(string.Format("BuyProductID: FAIL. Product not found or not available for purchase: '{0}'", productId));
        }
    }


    public void RestorePurchases()
    {
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // PriceText needs at least four entries, with index 0 to 3 matching IDConsumable2 to
        // IDConsumable5 in that order.
        PriceText[0].text = m_StoreController.products.WithID(IDConsumable2).metadata.localizedPriceString;
        PriceText[1].text = m_StoreController.products.WithID(IDConsumable3).metadata.localizedPriceString;
        PriceText[2].text = m_StoreController.products.WithID(IDConsumable4).metadata.localizedPriceString;
        PriceText[3].text = m_StoreController.products.WithID(IDConsumable5).metadata.localizedPriceString;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Maps the purchased id to a reward: gems_150 adds 150 diamonds and IDConsumable5 adds 500
    /// money plus 15 diamonds. Only GameValues is changed here.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, IDConsumable2, System.StringComparison.Ordinal))
        {
            GameValues.Diamonds += 10;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IDConsumable3, System.StringComparison.Ordinal))
        {
            GameValues.Diamonds += 150;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IDConsumable4, System.StringComparison.Ordinal))
        {
            GameValues.Diamonds += 400;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, IDConsumable5, System.StringComparison.Ordinal))
        {
            GameValues.Money += 500;
            GameValues.Diamonds += 15;
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            // An unknown id grants nothing but still falls through to Complete below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating that this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Numbers 1 to 4 pick the four products in declaration order; any other number buys nothing
    /// but still plays the button sound.
    /// </summary>
    public void BuyInApp(int i)
    {
        if (i == 1)
        {
            BuyConsumable(IDConsumable2);
        }
        else if (i == 2)
        {
            BuyConsumable(IDConsumable3);
        }
        else if (i == 3)
        {
            BuyConsumable(IDConsumable4);
        }
        else if (i == 4)
        {
            BuyConsumable(IDConsumable5);
        }
        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
    }
}
