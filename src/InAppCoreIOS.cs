/*
 * iOS store backend in which native init, purchase, restore, price retrieval and outcome hooks
 * have no effect. A priced product's RequestPurchase raises no outcome event, while free products
 * still complete through the base class, and prices stay as passed to Init.
 */
using UnityEngine;

public abstract class InAppCoreIOS : InAppBase {

	//--------------------------------------------------
	protected InAppCoreIOS() { }

	/// <summary>
	/// Virtual hook with an empty default body that subclasses can override.
	/// </summary>
	protected virtual void OnRequestPurchaseStarted() {}

	protected override void InitNative() {
	}
	
	//--------------------------------------------------
	protected override void RequestPurchaseNative(string name) {
	}


	protected override void RequestRestoreNative(bool auto = false) {
	}

	protected override void purchaseRestoreCallbackNative(string productId) { }


	protected override void retrieveInAppPricesNative() {
	}

	protected override void purchaseCompleteCallbackNative(string productId)
	{
	}

	protected override void purchaseCancelledCallbackNative(string productId)
	{
	}

	protected override void purchaseErrorCallbackNative(string productId)
	{
	}
}
