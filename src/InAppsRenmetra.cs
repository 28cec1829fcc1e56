/*
 * Turns store purchase and restore results into in-game rewards. The overridden InAppCore hooks
 * ignore a null product. Completed purchases and restores both go through AwardProduct, which
 * raises eventAwardProduct, tracks the reward and messages the GameManager object. Cancels and
 * errors are only tracked. Price retrieval is passed on as the static eventPricesShoulUpdate, so
 * listeners need no reference to an instance.
 */
using UnityEngine;

public class InAppsRenmetra : InAppCore
{


    public static event System.Action eventPricesShoulUpdate;

    public static event System.Action<InAppBase.InAppProduct> eventAwardProduct;


    /// <summary>
    /// Product ids 1 (no ads) and 3 (all minigames) are handled; other ids are ignored without award or error.
    /// </summary>
    public void AwardProduct(InAppBase.InAppProduct product)
    {
        switch (product.id)
        {
            case 1:
                {
                    // The event fires before tracking and the GameManager message, so subscribers
                    // see the product first.
                    if (InAppsRenmetra.eventAwardProduct != null) InAppsRenmetra.eventAwardProduct(product);
                    print("Ha pagado No Ads!!");
                    Tracker.trackCoinsRewardEvent("purchase1", 1);
                    GameObject.Find("GameManager").SendMessage("PurchaseNoAds", string.Empty);
                    break;
                }
            case 3:
                {
                    if (InAppsRenmetra.eventAwardProduct != null) InAppsRenmetra.eventAwardProduct(product);
                    print("Ha pagado All minigames!!");
                    Tracker.trackCoinsRewardEvent("purchase3", 1);
                    // Needs a scene object named GameManager with PurchaseNoAds and PurchaseMinigames methods.
                    GameObject.Find("GameManager").SendMessage("PurchaseMinigames", string.Empty);
                    break;
                }

        }

    }



 
    protected override void eventPricesRetrieved()
    {
        if (InAppsRenmetra.eventPricesShoulUpdate !=null)
            InAppsRenmetra.eventPricesShoulUpdate();
    }



    protected override void eventPurchaseCompleted(InAppBase.InAppProduct product)
    {
        print("Purchase Complete");
        if (product == null)
        {
            return;
        }

        // Restores take this same path, so a restored product is granted again; an unhandled id is
        // still tracked as complete.
        AwardProduct(product);
        Tracker.trackEvent("iap", "purchase complete", product.name_id, 1);

    }

    protected override void eventRestoreCompleted(InAppBase.InAppProduct product)
    {
        if (product == null)
        {
            return;
        }

        AwardProduct(product);
        Tracker.trackEvent("iap", "restore complete", product.name_id, 1);
    }

    protected override void eventPurchaseCancelled(InAppBase.InAppProduct prod)
    {
        if (prod == null)
        {
            return;
        }

        // Failures are tracked with value 0, against 1 for completed purchases and restores.
        Tracker.trackEvent("iap", "purchase cancel", prod.name_id, 0);
    }

    protected override void eventPurchaseError(InAppBase.InAppProduct prod)
    {
        if (prod == null)
        {
            return;
        }

        Tracker.trackEvent("iap", "purchase error", prod.name_id, 0);
    }
}
