/*
 * Forwards its two purchase calls to the shared IAPManager instance, which performs them.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProduct : MonoBehaviour 
{
	void Start () 
	{
	}

	public void Buy1_09Dollar() 
	{
        IAPManager.instance.Buy1_09Dollar();
	}

    public void BuyNoAds()
    {
        IAPManager.instance.BuyNoAds();
    }
}
