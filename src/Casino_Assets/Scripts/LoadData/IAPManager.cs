using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Registers the products with Unity IAP as consumables and credits them in ProcessPurchase.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;
    /// <summary>
    /// BuyConsumable picks from this array by index, and ProcessPurchase matches entries [0], [1]
    /// and [2], so the order matters.
    /// </summary>
    public static string[] Products = new string[] { "com.game.teenpattimagic.250000chips", "com.game.teenpattimagic.125000chips", "com.game.teenpattimagic.tournament" };

    /// <summary>
    /// Static, so a new instance sees an existing connection and Start skips initialising again.
    /// </summary>
    private static IStoreController m_StoreController; // Reference to the Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // Reference to store-specific Purchasing subsystems.

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();// initialize inapp purchasing on Start .
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < Products.Length; i++)
        {
            builder.AddProduct(Products[i], ProductType.Consumable);
        }

        // Kick start the whole inapp purchase for the Game via this line.
        UnityPurchasing.Initialize(this, builder); //Initilize the unity Purchases for the game.
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// index must be 0 to 2, otherwise the array lookup throws.
    /// </summary>
    public void BuyConsumable(int index)
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(Products[index]);
    }


    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    // Called when Unity IAP is ready to make purchases.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Assign Store Controller and Store Extension Provider.
        m_StoreController = controller;
        // Both must be set before IsInitialized is true. Until then BuyProductID only logs.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        // Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returns Complete for every product, including unrecognised ones, so the store treats each
    /// purchase as delivered.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Compare and credit money if purchase was successful.
        if (String.Equals(args.purchasedProduct.definition.id, Products[0], StringComparison.Ordinal))
        {
            // Chips are kept as a string. They are parsed, added to and written back, e.g.
            // "300000" becomes "12800000", then saved to the database.
            double chips = double.Parse(DataManager.Instance.ud.blueChips);
            chips += 12500000;
            DataManager.Instance.ud.blueChips = chips.ToString();
            DataManager.Instance.BlueChips_UpdateinDB();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Compare and credit money if purchase was successful.
        else if (String.Equals(args.purchasedProduct.definition.id, Products[1], StringComparison.Ordinal))
        {
            double chips = double.Parse(DataManager.Instance.ud.blueChips);
            chips += 5000000;
            DataManager.Instance.ud.blueChips = chips.ToString();
            DataManager.Instance.BlueChips_UpdateinDB();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, Products[2], StringComparison.Ordinal))
        {
            // The tournament product credits no chips. TournamentScreen handles the registration.
            TournamentScreen.Instance.OnSuccessRegistraion();
        }

        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
