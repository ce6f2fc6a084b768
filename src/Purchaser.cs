using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Registers the real-money products (no-ads and coin packs) with the store and sells upgrade
/// levels for coins. Levels are kept in SecurePlayerPrefs, and their multipliers are copied to
/// PlayerPrefs for gameplay scripts.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener{

	public Text coinsLbl;

	static IStoreController m_StoreController;          // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public PurchaseItemPannel noAdsBtn;
	public PurchaseItemPannel coins1Btn;
	public PurchaseItemPannel coins2Btn;
	public PurchaseItemPannel coins3Btn;

	public PurchaseItemPannel FireRateBtn;
	public PurchaseItemPannel AmmoBtn;
	public PurchaseItemPannel HealthBtn;
	public PurchaseItemPannel DamageBtn;
	public PurchaseItemPannel LuckBtn;

	int currentCoinsAmmount;

	/// <summary>
	/// The general ids double as prefs keys. kProductIDnoAds is used in both SecurePlayerPrefs and
	/// PlayerPrefs, and each upgrade id holds a level in the secure prefs and a multiplier in the
	/// plain ones.
	/// </summary>
	public static String kProductIDnoAds = "noads";
	private static string kProductNameAppleNoAds =	"com.velvovel.redbaron.services.purchasing.apple.noads";
	private static string kProductNameGooglePlayNoAds = "com.velvovel.redbaron.services.purchasing.noads";

	public static String kProductIDcoins1 = "coins1";
	private static int numberOfCoins1=1000;
	private static string kProductNameAppleCoins1 =	"com.velvovel.redbaron.services.purchasing.coins1";
	private static string kProductNameGooglePlayCoins1 = "com.velvovel.redbaron.services.purchasing.coins1";

	public static String kProductIDcoins2 = "coins2";
	private static int numberOfCoins2=5000;
	private static string kProductNameAppleCoins2 =	"com.velvovel.redbaron.services.purchasing.coins2";
	private static string kProductNameGooglePlayCoins2 = "com.velvovel.redbaron.services.purchasing.coins2";

	public static String kProductIDcoins3 = "coins3";
	private static int numberOfCoins3=10000;
	private static string kProductNameAppleCoins3 =	"com.velvovel.redbaron.services.purchasing.coins3";
	private static string kProductNameGooglePlayCoins3 = "com.velvovel.redbaron.services.purchasing.coins3";

	/// <summary>
	/// The upgrade ids are not registered with the store. They are bought with coins through
	/// BuyForCoins.
	/// </summary>
	public static String kProductIDFireRate = "firerate";
	public static String kProductIDAmmo = "ammo";
	public static String kProductIDHealth = "health";
	public static String kProductIDDamage = "damage";
	public static String kProductIDLuck = "luck";

	/// <summary>
	/// The store references are static, so a later instance skips initialization. Prefs and buttons
	/// are still refreshed on every start.
	/// </summary>
	public void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}

		loadPurchasess2PlayerPrefs ();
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

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		builder.AddProduct(kProductIDnoAds, ProductType.NonConsumable, new IDs(){
			{ kProductNameAppleNoAds, AppleAppStore.Name },
			{ kProductNameGooglePlayNoAds, GooglePlay.Name },
		});

		// Continue adding the consumable coin products.
		builder.AddProduct(kProductIDcoins1, ProductType.Consumable, new IDs(){
			{ kProductNameAppleCoins1, AppleAppStore.Name },
			{ kProductNameGooglePlayCoins1, GooglePlay.Name },
		});

		builder.AddProduct(kProductIDcoins2, ProductType.Consumable, new IDs(){
			{ kProductNameAppleCoins2, AppleAppStore.Name },
			{ kProductNameGooglePlayCoins2, GooglePlay.Name },
		});

		builder.AddProduct(kProductIDcoins3, ProductType.Consumable, new IDs(){
			{ kProductNameAppleCoins3, AppleAppStore.Name },
			{ kProductNameGooglePlayCoins3, GooglePlay.Name },
		});


		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	void BuyProductID(string productId)
	{
		// If the stores throw an unexpected exception, use try..catch to protect my logic here.
		try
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
					loadPurchasess2PlayerPrefs();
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
		// Complete the unexpected exception handling ...
		catch (Exception e)
		{
			// ... by reporting any unexpected exception for later diagnosis.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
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

	// --- IStoreListener

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		showLocalizedData ();
		loadPurchasess2PlayerPrefs ();
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		setAllProductPanelsDisable ();
		loadPurchasess2PlayerPrefs ();
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log ("!!! START PurchaseEventArgs");
		if (String.Equals (args.purchasedProduct.definition.id, kProductIDnoAds, StringComparison.Ordinal)) {
			Debug.Log ("NoAds");
			// No-ads ownership is stored as the device id followed by the product id.
			// loadPurchasess2PlayerPrefs compares against the same concatenation, so both places
			// must build it the same way.
			SecurePlayerPrefs.SetString (args.purchasedProduct.definition.id, SystemInfo.deviceUniqueIdentifier + args.purchasedProduct.definition.id);
			PlayerPrefs.SetInt(kProductIDnoAds, 1);
			PlayerPrefs.Save ();
		}
		else{
			PlayerPrefs.SetInt(kProductIDnoAds, 0);
		}

		if( String.Equals( args.purchasedProduct.definition.id, kProductIDcoins1, StringComparison.Ordinal )){
			Debug.Log ("Coins 1");
			// Each coin pack adds to the secured Coins balance: 1000, 5000 or 10000 coins.
			SecurePlayerPrefs.SetInt("Coins", SecurePlayerPrefs.GetInt("Coins")+numberOfCoins1);
			PlayerPrefs.Save ();
		}

		if( String.Equals( args.purchasedProduct.definition.id, kProductIDcoins2, StringComparison.Ordinal )){
			Debug.Log ("Coins 2");
			SecurePlayerPrefs.SetInt("Coins", SecurePlayerPrefs.GetInt("Coins")+numberOfCoins2);
			PlayerPrefs.Save ();
		}

		if( String.Equals( args.purchasedProduct.definition.id, kProductIDcoins3, StringComparison.Ordinal )){
			Debug.Log ("Coins 3");
			SecurePlayerPrefs.SetInt("Coins", SecurePlayerPrefs.GetInt("Coins")+numberOfCoins3);
			PlayerPrefs.Save ();
		}
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		PlayerPrefs.Save ();
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Rebuilds the plain prefs and the shop buttons from the secured state. setCoinsLbl must run
	/// first, because the enable checks below read currentCoinsAmmount.
	/// </summary>
	void loadPurchasess2PlayerPrefs() {
		setCoinsLbl ();
		if( String.Equals (SecurePlayerPrefs.GetString (kProductIDnoAds), SystemInfo.deviceUniqueIdentifier+kProductIDnoAds, StringComparison.Ordinal)){
			PlayerPrefs.SetInt (kProductIDnoAds, 1);
			noAdsBtn.sold ();
		}
		else{
			PlayerPrefs.SetInt(kProductIDnoAds, 0);
		}
		int levelBonus;
		levelBonus = SecurePlayerPrefs.GetInt(kProductIDFireRate);
		// The multiplier is 1 + level/10, so level 0 gives 1.0 and level 3 gives 1.3. The button
		// shows the next price and the multiplier as a percentage, for example 130.
		PlayerPrefs.SetFloat (kProductIDFireRate, 1.0f + levelBonus/10.0f);
		FireRateBtn.setPrice (price (levelBonus), (int)(100.0f * (1.0f+levelBonus/10.0f)) );
		// The button is disabled when the coins cannot cover the next level.
		if (currentCoinsAmmount < price (levelBonus))
			FireRateBtn.disable ();
		else
			FireRateBtn.enable ();

		levelBonus = SecurePlayerPrefs.GetInt(kProductIDAmmo);
		PlayerPrefs.SetFloat (kProductIDAmmo, 1.0f + levelBonus/10.0f);
		AmmoBtn.setPrice (price (levelBonus), (int)(100.0f * (1.0f+levelBonus/10.0f)) );
		if (currentCoinsAmmount < price (levelBonus))
			AmmoBtn.disable ();
		else
			AmmoBtn.enable ();

		levelBonus = SecurePlayerPrefs.GetInt(kProductIDHealth);
		PlayerPrefs.SetFloat (kProductIDHealth, 1.0f + levelBonus/10.0f);
		HealthBtn.setPrice (price (levelBonus), (int)(100.0f * (1.0f+levelBonus/10.0f)) );
		if (currentCoinsAmmount < price (levelBonus))
			HealthBtn.disable ();
		else
			HealthBtn.enable ();

		levelBonus = SecurePlayerPrefs.GetInt(kProductIDDamage);
		PlayerPrefs.SetFloat (kProductIDDamage, 1.0f + levelBonus/10.0f);
		DamageBtn.setPrice (price (levelBonus), (int)(100.0f * (1.0f+levelBonus/10.0f)) );
		if (currentCoinsAmmount < price (levelBonus))
			DamageBtn.disable ();
		else
			DamageBtn.enable ();

		levelBonus = SecurePlayerPrefs.GetInt(kProductIDLuck);
		PlayerPrefs.SetFloat (kProductIDLuck, 1.0f + SecurePlayerPrefs.GetInt(kProductIDLuck)/10.0f);
		LuckBtn.setPrice (price (levelBonus), (int)(100.0f * (1.0f+levelBonus/10.0f)) );
		if (currentCoinsAmmount < price (levelBonus))
			LuckBtn.disable ();
		else
			LuckBtn.enable ();

		PlayerPrefs.Save ();
	}

	public void BuyNoAds() {
		BuyProductID(kProductIDnoAds);
	}

	public void BuyCoins1() {
		BuyProductID(kProductIDcoins1);
	}

	public void BuyCoins2() {
		BuyProductID(kProductIDcoins2);
	}

	public void BuyCoins3() {
		BuyProductID(kProductIDcoins3);
	}

	/// <summary>
	/// The level stored under the product id counts how many times the upgrade was bought. The
	/// price for the next level comes from price().
	/// </summary>
	void BuyForCoins(String kProductID){
		int levelBasedPrice;
		levelBasedPrice = SecurePlayerPrefs.GetInt(kProductID);
		int coins = SecurePlayerPrefs.GetInt ("Coins");
		// Does nothing when the coins do not cover the price.
		if (coins >= price (levelBasedPrice)) {
			SecurePlayerPrefs.SetInt ("Coins", coins - price (levelBasedPrice));
			SecurePlayerPrefs.SetInt (kProductID, levelBasedPrice + 1);
			PlayerPrefs.SetFloat (kProductID, 1.0f + levelBasedPrice / 10.0f);
			PlayerPrefs.Save ();
			// Refreshes the label, multipliers and button states from the new level and balance.
			loadPurchasess2PlayerPrefs ();
		}
	}

	public void BuyFireRate() {
		BuyForCoins (kProductIDFireRate);
	}

	public void BuyAmmo() {
		BuyForCoins (kProductIDAmmo);
	}

	public void BuyDamage() {
		BuyForCoins (kProductIDDamage);
	}

	public void BuyHealth() {
		BuyForCoins (kProductIDHealth);
	}
	public void BuyLuck() {
		BuyForCoins (kProductIDLuck);
	}

	void showLocalizedData() {
		// Runs only from OnInitialized, after m_StoreController is set. Each id must be one
		// registered in InitializePurchasing.
		noAdsBtn.showLocalizedMetadata(m_StoreController.products.WithID(kProductIDnoAds).metadata);
		coins1Btn.showLocalizedMetadata(m_StoreController.products.WithID(kProductIDcoins1).metadata);
		coins2Btn.showLocalizedMetadata(m_StoreController.products.WithID(kProductIDcoins2).metadata);
		coins3Btn.showLocalizedMetadata(m_StoreController.products.WithID(kProductIDcoins3).metadata);
	}
	/// <summary>
	/// Used when store initialization fails, so only the real-money buttons are turned off.
	/// </summary>
	void setAllProductPanelsDisable() {
		noAdsBtn.disable ();
		coins1Btn.disable ();
		coins2Btn.disable ();
		coins3Btn.disable ();
	}
	/// <summary>
	/// Price of the next level: 50 per level reached, so price(0) is 50 and price(3) is 200.
	/// </summary>
	int price(int n){
		n++;
		return n * 50;
	}
	void setCoinsLbl() {
		currentCoinsAmmount = SecurePlayerPrefs.GetInt ("Coins");
		coinsLbl.text = currentCoinsAmmount.ToString();
	}
}
