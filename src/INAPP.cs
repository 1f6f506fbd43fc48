using UnityEngine;
using UnityEngine.Purchasing;

public class INAPP : MonoBehaviour, IStoreListener
{

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static string NoAdsid = "com.velnerel.construction.simulator.forklift.removeads";
    public static string UnlockAllAllLevelsid = "com.velnerel.construction.simulator.forklift.unlockalllevels";
    public LevelSelectionButtonsTransition levelSelectons;

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

        if (PlayerPrefs.GetInt("NoAdsPurchase") == 1) {
            NoAdsBuyBtn.SetActive(false);
            NoAdsBuyBtnChinese.SetActive(false);
        }

        if (PlayerPrefs.GetInt("UnlockAllLevels") == 1) {
            BuyAllLevelsbtn.SetActive(false);
            BuyAllLevelsbtnChinese.SetActive(false);
        }
    }

    public LevelSelectionButtonsTransition LvlSelctBtnSCript;
    public GameObject NoAdsBuyBtn;
    public GameObject NoAdsBuyBtnChinese;
    public GameObject BuyAllLevelsbtn;
    public GameObject BuyAllLevelsbtnChinese;

    public void InitializePurchasing()
    {

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyAllLevelsProduct_Click()
    {
        PlayerPrefs.SetInt("level", 5);
        AdsManager._instance.InterstitialPlay(3);
        print("level===" + PlayerPrefs.GetInt("level"));
        UnLockHandler();
    }
    public void UnLockHandler()
    {

        levelSelectons.initLevel();

    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, NoAdsid, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("NoAdsPurchase", 1);
            NoAdsBuyBtn.SetActive(false);
            NoAdsBuyBtnChinese.SetActive(false);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, UnlockAllAllLevelsid, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The item has been successfully purchased, grant this item to the player.

            PlayerPrefs.SetInt("UnlockAllLevels", 1);
            LvlSelctBtnSCript.UnlockAllLevels();
            BuyAllLevelsbtn.SetActive(false);
            BuyAllLevelsbtnChinese.SetActive(false);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
