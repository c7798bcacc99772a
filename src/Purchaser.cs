using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Persistent store listener that sells three consumable point packs and grants the points when the
/// store confirms a purchase.
/// </summary>
public class Purchaser : MonoBehaviour, UnityEngine.Purchasing.IStoreListener
{
    public static string product_2nd_points = "product_2nd_points";
    public static string product_3rd_points = "product_3rd_points";
    public static string product_5th_points = "product_5th_points";

    public string Price1;
    public string Price2;
    public string Price3;
    public string Price4;

    /// <summary>
    /// Static, so the connection outlives a destroyed duplicate; Start skips InitializePurchasing
    /// once it is set.
    /// </summary>
    private static UnityEngine.Purchasing.IStoreController m_StoreController;          // The Unity Purchasing system.
    private static UnityEngine.Purchasing.IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static Purchaser purchaserInstance;

    public AudioClip buySoundSuccess;

    private AudioSource audioSource;

    public AudioClip buttonSound;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself so only one
        // listener exists.
        if (purchaserInstance == null)
        {
            DontDestroyOnLoad(gameObject);
            purchaserInstance = this;
        }
        else if(purchaserInstance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
        // ProcessPurchase plays through this source, so the GameObject needs an AudioSource before
        // a purchase completes.
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Overwritten every frame so a language switch shows at once. Literal "\n" sequences from
        // the string table become real line breaks.
        if (Price1 != null)
        {
            Price1 = Localization.Locale.CurrentLanguageStrings["watchad"].Replace("\\n", "" + '\n');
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
        var builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(product_2nd_points, ProductType.Consumable);
        // These ids must match the literals read in OnInitialized and the comparisons in
        // ProcessPurchase.
        builder.AddProduct(product_3rd_points, ProductType.Consumable);
        builder.AddProduct(product_5th_points, ProductType.Consumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy2ndPoints()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        BuyProductID(product_2nd_points);
    }

    public void Buy3rdPoints()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        BuyProductID(product_3rd_points);
    }

    /// <summary>
    /// This button sells product_5th_points, which grants 15000 points.
    /// </summary>
    public void Buy4thPoints()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        BuyProductID(product_5th_points);
    }

    /// <summary>
    /// Does nothing, with no callback, when the store is not ready or the product is unavailable.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // Buy the product, expecting a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<UnityEngine.Purchasing.IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
                // are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //

    public void OnInitialized(UnityEngine.Purchasing.IStoreController controller, UnityEngine.Purchasing.IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Filled only after a successful store set-up; until then Price2 to Price4 keep their
        // inspector values.
        Price2 = m_StoreController.products.WithID("product_2nd_points").metadata.localizedPriceString;
        Price3 = m_StoreController.products.WithID("product_3rd_points").metadata.localizedPriceString;
        Price4 = m_StoreController.products.WithID("product_5th_points").metadata.localizedPriceString;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Grants are 2000, 5000 and 15000 points. Complete is returned for every product, recognized
    /// or not, so the store will not redeliver any of them.
    /// </summary>
    public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, product_2nd_points, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Saved straight away because returning Complete ends the store's record of this
            // purchase; an unsaved grant would be lost on restart.
            GlobalControl.control.xPoints += 2000;
            GlobalControl.control.SavePointsAndGameSettings();
            audioSource.clip = buySoundSuccess;
            audioSource.Play();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, product_3rd_points, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GlobalControl.control.xPoints += 5000 ;
            GlobalControl.control.SavePointsAndGameSettings();
            audioSource.clip = buySoundSuccess;
            audioSource.Play();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, product_5th_points, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GlobalControl.control.xPoints += 15000;
            GlobalControl.control.SavePointsAndGameSettings();
            audioSource.clip = buySoundSuccess;
            audioSource.Play();
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
