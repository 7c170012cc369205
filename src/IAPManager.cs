using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the game's products from the app store and tells the player how it went.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    public void BuyProduct(string productId)
    {
        StartCoroutine(buyProductIE(productId));
    }

    // The store answers after a moment, while the wait panel shows.
    IEnumerator buyProductIE(string productId)
    {
        yield return new WaitForSeconds(1f);
        PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
        if (AppStore.Purchase(productId))
        {
            player.BuySuccess(productId);
        }
        else
        {
            player.HideWaitIAPPanel();
        }
    }
}
