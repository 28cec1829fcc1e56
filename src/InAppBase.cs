/*
 * Platform-independent in-app purchase front end kept as a single persistent MonoBehaviour. Init
 * stores the product catalog, then asks the platform subclass to set up its native store, fetch
 * prices and start an automatic restore. Purchase requests go to the subclass unless the product's
 * price text is "0", in which case completion is reported at once. Each outcome runs the
 * subclass's native hook first and then its event hook with the matching catalog product.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InAppBase : MonoBehaviour
{
	
	/// <summary>
	/// Set by the first instance to wake. Later copies destroy their own GameObject.
	/// </summary>
	private static InAppBase instance;	
	/// <summary>
	/// Catalog filled by Init, whose price text the platform subclass may overwrite after fetching
	/// prices.
	/// </summary>
	protected List<InAppProduct> productsList = new List<InAppProduct>();

	/// <summary>
	/// price is display text, compared against "0" to detect free items. price_euros is kept
	/// separately as a number.
	/// </summary>
	public class InAppProduct
	{
		
		public int id;
		public string name_id;
		public string name_literal;
		public string desc_literal;
		public string price;
		public float price_euros;
		public bool permanent;
		public int purchase_level;
		
		public InAppProduct(int _id, string _nameId, string _literal, string _price, bool _permanent, int _level, float euros) {
			id = _id;
			name_id = _nameId;
			name_literal = _literal;
			price = _price;
			permanent = _permanent;
			purchase_level = _level;
			price_euros = euros;
		}
	}

	//--------------------------------------------------
	//Singleton
	public static InAppBase GetInstance()
	{
		return instance;
	}
	
	private void Awake()
	{
		// A second instance, e.g. from reloading a scene, destroys its GameObject, so the first
		// one, kept across scene loads, stays the instance.
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
		
	protected InAppBase()
	{
		// Empty constructor
	}
	
	//--------------------------------------------------
	public virtual void Start()
	{
	}

	public List<InAppProduct> getProductList()
	{
		return productsList;
	}

	/// <summary>
	/// Linear search returning the first match or null. With duplicate name_id values, only the
	/// first product is ever found.
	/// </summary>
	public InAppProduct getProductByNameID(string name_id) 
	{
		for (int i = 0; i < productsList.Count; i++) {
			if (productsList [i].name_id == name_id)
				return productsList [i];
		}
		return null;
    }

    public InAppProduct getProductByID(int id)
    {
        for (int i = 0; i < productsList.Count; i++)
        {
            if (productsList[i].id == id)
                return productsList[i];
        }
        return null;
    }

    /// <summary>
    /// Makes Init run once, so later calls, even with a different list, are ignored.
    /// </summary>
    private bool initialized = false;

	public void Init(List<InAppProduct> _products)
	{
        if (initialized)
            return;
		productsList.Clear ();
		productsList.AddRange (_products);
		// InitNative runs first so the Android activity exists before prices and the restore are
		// requested. restorePurchases does nothing without it.
		InitNative ();
		retrieveInAppPrices ();
		RequestRestore (true);
        initialized = true;
    }

	public void RequestPurchase(string name) 
	{
		// A price of "0" means free, so completion is reported without a native purchase. The name
		// must be in the catalog, since the lookup result is dereferenced.
		if (getProductByNameID(name).price != "0") {
			RequestPurchaseNative(name);
			// Only this overload reports the tracker event, and the id overload does not.
			Tracker.trackInAppPurchaseEvent (name,1);
		} else {
			purchaseCompleteCallback(name);
		}
	}

    /// <summary>
    /// Same flow as the name overload, looked up by id and printing the product details.
    /// </summary>
    public void RequestPurchase(int id)
    {
		InAppProduct product = getProductByID (id);
		print (id);
		print (product.name_id);
		print (product.price);
        if (product.price != "0")
        {
			print ("RequestPurchaseNative " + product.name_id);
            RequestPurchaseNative(product.name_id);
        }
        else
        {
			print("purchaseCompleteCallback");
			purchaseCompleteCallback(product.name_id);
        }
    }

	public void RequestRestore(bool auto = false) 
	{
		RequestRestoreNative(auto);
	}

	protected abstract void InitNative();
	protected abstract void RequestPurchaseNative(string name);
	protected abstract void RequestRestoreNative(bool auto = false);

	private void retrieveInAppPrices()
	{
		this.retrieveInAppPricesNative();
	}

	/// <summary>
	/// The native hook runs before the event, e.g. on Android it acknowledges the state to the
	/// activity. The event receives null if productId isn't in the catalog.
	/// </summary>
	protected void purchaseCompleteCallback(string productId)
	{
		purchaseCompleteCallbackNative(productId);
		eventPurchaseCompleted(getProductByNameID(productId));
    }
    	
    protected void purchaseCancelledCallback(string productId)
    {
        purchaseCancelledCallbackNative(productId);
        eventPurchaseCancelled(getProductByNameID(productId));
    }
	
    protected void purchaseErrorCallback(string productId)
    {
        purchaseErrorCallbackNative(productId);
        eventPurchaseError(getProductByNameID(productId));
    }

    protected void purchaseRestoreCallback(string productId)
    {
        purchaseRestoreCallbackNative(productId);
        eventRestoreCompleted(getProductByNameID(productId));
    }

	protected abstract void retrieveInAppPricesNative();
	protected abstract void eventPricesRetrieved();
	protected abstract void eventPurchaseCompleted(InAppProduct prod);
	protected abstract void eventPurchaseCancelled(InAppProduct prod);
	protected abstract void eventPurchaseError(InAppProduct prod);
	protected abstract void eventRestoreCompleted(InAppProduct prod);

	protected abstract void purchaseCompleteCallbackNative(string productId);
	protected abstract void purchaseCancelledCallbackNative(string productId);
	protected abstract void purchaseErrorCallbackNative(string productId);
	protected abstract void purchaseRestoreCallbackNative(string productList);
}
