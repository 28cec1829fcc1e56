/*
 * Android billing backend that calls methods on the Unity player's current Java activity through
 * JNI. Prices are fetched synchronously by passing JSON arrays of product ids to setProductsIAB.
 * Purchase results arrive by polling: Update reads getResponseStateIAB and getSKU once per second
 * and routes them to the base class callbacks. Each native outcome hook then acknowledges the
 * message to the activity with unityMessageReadIAB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

public abstract class InAppAndroid : InAppBase {

	/// <summary>
	/// States returned by getResponseStateIAB and switched on in Update. getResponseState returns
	/// -1 without an activity, which falls into the default branch like STATE_PENDING.
	/// </summary>
	public const int STATE_COMPLETE_OK = 0;
	public const int STATE_PENDING = 1;
	public const int STATE_COMPLETE_CANCEL = 2;
	public const int STATE_COMPLETE_FAIL = 3;
	public const int STATE_COMPLETE_RESTORE = 4;

	/// <summary>
	/// Last whole second at which Update polled. Starting at 0, the first poll happens once
	/// realtimeSinceStartup reaches 1 second.
	/// </summary>
	private int previousTime = 0;
	private int responseCode = STATE_PENDING;
	private string skuCode = string.Empty;
	/// <summary>
	/// Shared by the instance and the static helpers, and set lazily by InitNative or initInapps.
	/// </summary>
	public static AndroidJavaObject currentActivity;

	//--------------------------------------------------
	protected InAppAndroid() { }

	protected override void InitNative()
	{
		if (currentActivity == null) {
			// The calling thread is attached to the JVM before any Java object is created through
			// JNI.
			AndroidJNI.AttachCurrentThread ();			
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	protected override void RequestPurchaseNative(string name)
	{
		startPurchaseInApp(name);
	}

	protected override void RequestRestoreNative(bool auto = false)
	{
		restorePurchases();
	}

	protected override void retrieveInAppPricesNative()
	{
		// Builds two JSON string arrays by hand: ent lists every product id and perm only the
		// permanent ones. The Length > 2 check adds a comma only after the first element, e.g. ids
		// a and b give ["a","b"].
		string ent = "[";
		string perm = "[";
		string[] productIds = new string[productsList.Count];
		for (int i = 0; i < productsList.Count; i++) {
			productIds[i] = productsList[i].name_id;

			if (ent.Length > 2)
				ent+=',';
			ent += '"'+productsList[i].name_id+'"';

			if (productsList[i].permanent) {
				if (perm.Length > 2)
					perm+=',';
				perm += '"'+productsList[i].name_id+'"';
			}
		}
		ent+=']';
		perm+=']';
		Debug.Log ("ent=" + ent);
		Debug.Log ("perm=" + perm);
		string prices = initInapps (ent, perm, productIds);
		Debug.Log ("result=" + prices);
		// The result is decoded as a JSON object mapping product id to price text. Ids absent from
		// it keep their current price, and eventPricesRetrieved fires even when the result is
		// empty or fails to decode.
		if (prices != string.Empty) {
			bool success = false;
			System.Object json = JsonParser.JsonDecode(prices, ref success);
			if(success)
			{
				Dictionary<string, System.Object> keyValuePairs = (Dictionary<string, System.Object>) json;
				for (int i = 0; i < productsList.Count; i++) {
					Debug.Log(productsList[i].name_id);
					if(keyValuePairs.ContainsKey(productsList[i].name_id))
					{
						Debug.Log(productsList[i].name_id+"="+keyValuePairs[productsList[i].name_id].ToString());
						productsList[i].price = keyValuePairs[productsList[i].name_id].ToString();
					}
				}
			}
		}
		this.eventPricesRetrieved();
	}

	/// <summary>
	/// Every outcome hook acknowledges the state to the activity. The others also set responseCode
	/// to STATE_PENDING, which the next poll in Update replaces with the activity's value.
	/// </summary>
	protected override void purchaseCompleteCallbackNative(string productId)
	{
		unityMessageRead();
	}	

    protected override void purchaseCancelledCallbackNative(string productId)
	{
        unityMessageRead();
        responseCode = STATE_PENDING;
	}

	protected override void purchaseErrorCallbackNative(string productId)
	{
        unityMessageRead();
        responseCode = STATE_PENDING;
	}
	
	protected override void purchaseRestoreCallbackNative(string productId)
	{
        unityMessageRead();
        responseCode = STATE_PENDING;
	}

	void Update()
	{
		// Polling happens at most once per whole second of real time, comparing the floored clock
		// against the last polled second.
		if (Mathf.Floor(Time.realtimeSinceStartup) > this.previousTime)
		{
			this.previousTime = Mathf.FloorToInt(Time.realtimeSinceStartup);
			this.responseCode = getResponseState();
			this.skuCode = getSKU();
			switch(this.responseCode)
			{				
				case STATE_PENDING:
				default:
					break;
				
				case STATE_COMPLETE_OK:
					purchaseCompleteCallback(skuCode);
					break;
				
				case STATE_COMPLETE_CANCEL:
					purchaseCancelledCallback(skuCode);
					break;
				
				case STATE_COMPLETE_FAIL:
					purchaseErrorCallback(skuCode);
					break;
				
				// For a restore, skuCode holds a JSON array of product ids, and each id gets its
				// own purchaseRestoreCallback.
				case STATE_COMPLETE_RESTORE:{
					ArrayList restoredIds = (ArrayList) JsonParser.JsonDecode(skuCode);
					for (int i = 0; i < restoredIds.Count; i++) {
						purchaseRestoreCallback (restoredIds[i].ToString());
					}
					break;
				}				
			}	
		}
	}
	
	public static string initInapps(string ent, string permanent, string[] iphoneIds)
	{
		Debug.Log ("initInapps 1");
		// Attaches to the activity itself if InitNative has not run yet, then returns whatever
		// setProductsIAB reports.
		if (currentActivity == null) {				
			Debug.Log ("initInapps 2");
			AndroidJNI.AttachCurrentThread ();			
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");			
			Debug.Log ("initInapps 3");
		}
		string result = string.Empty;
		Debug.Log ("initInapps 4");
		result = currentActivity.Call<string>("setProductsIAB", ent, permanent);
		Debug.Log ("initInapps 5");
		Debug.Log ("initInapps 6");
		return result; 
	}	

	/// <summary>
	/// Purchase, restore and acknowledge calls do nothing when no activity is attached.
	/// </summary>
	public static void startPurchaseInApp(string name) { 
		Debug.Log ("startPurchaseInApp: " + name);
		if (currentActivity != null) {
			Debug.Log ("startPurchaseInApp: IN" + name);
			currentActivity.Call("purchaseIAB", name);
		}
	}

	public static int getResponseState(){
		int result = -1;
		if( currentActivity != null ){
			result = currentActivity.Call<int> ("getResponseStateIAB");
		}
		return result;
	}

	public static string getSKU(){
		string result = string.Empty;
		if (currentActivity != null) {
			result = currentActivity.Call<string> ("getSKU");
		}
		return result;
	}

	public static void  restorePurchases() 
	{
		if (currentActivity != null) {
			currentActivity.Call("restorePurchasesIAB", string.Empty);
		}
	}

	public static void unityMessageRead() 
	{
		if (currentActivity != null) {
			currentActivity.Call("unityMessageReadIAB");
		}
	}
}
