/*
 * Registers two consumable products and one non-consumable with Unity IAP in Start, keeps the
 * store controller that initialisation hands back, starts purchases through it, and routes each
 * processed purchase by product ID to the matching Environment method.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up the store with the three products and hands each processed purchase to Environment.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager instance;

    public const string gold1000 = "gold1000";
    public const string noAds = "noads";
    public const string resetStat = "resetstat";

    private Environment environment;
    private IStoreController storeController;

    void Awake()
    {
        // Set in Awake, before any Start runs.
        instance = this;
    }

    void Start()
    {
        // Environment is found by type in Start, after every Awake, and kept for routing
        // purchases.
        environment = FindObjectOfType<Environment>();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(gold1000, ProductType.Consumable);
        builder.AddProduct(resetStat, ProductType.Consumable);
        builder.AddProduct(noAds, ProductType.NonConsumable);
        // Initialisation reports back through OnInitialized or OnInitializeFailed; storeController
        // is set only in OnInitialized.
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy1_09Dollar()
    {
        storeController.InitiatePurchase(gold1000);
    }

    public void BuyNoAds()
    {
        storeController.InitiatePurchase(noAds);
    }

    public void BuyResetStat()
    {
        storeController.InitiatePurchase(resetStat);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("결제 초기화 실패 : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // An ID other than the three constants matches no case and is still completed.
        switch (e.purchasedProduct.definition.id)
        {
            case gold1000:
                environment.SuccessBuy1_09Dollar();
                break;
            case noAds:
                environment.SuccessNoAds();
                break;
            case resetStat:
                environment.SuccessResetStat();
                break;
        }
        // Complete tells Unity IAP the purchase is done, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("결제 실패 : " + product.definition.id + " " + reason);
    }
}
