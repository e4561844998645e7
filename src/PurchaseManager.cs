using UnityEngine;

/// <summary>
/// Buys in-app products from the store. Product 1 removes ads; product n of 2 or more is the bike
/// at index n + 2.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	public static PurchaseManager instance;

	void Awake()
	{
		instance = this;
	}

	public void BuyInAppNum(int num)
	{
		AppStore.Purchase("product" + num, delegate(bool paid) {
			if (paid)
			{
				OnPurchased(num);
			}
		});
	}

	void OnPurchased(int num)
	{
		if (num == 1)
		{
			JCBridge.RemoveAds();
			AppPromoTransform.inAppPurchased_RemoveAds();
		}
		else
		{
			// Bike index num + 2; UnlockVehicleNum takes the one-based key number, index + 1.
			BikeSelection.instance.UnlockVehicleNum(num + 3);
		}
	}
}
