/*
 * Starts in-app purchases by product id and grants coins through the payment callback. BuyIAPPack
 * looks up the id in products. BuyProductID gives SDKManager.Instance.Pay a callback that finds
 * the pack again, truncates its float value to an int coin amount and saves the new total. The
 * object survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ProductPack{
  public string idProduct;
  public string localizedPrice;
  public float value;
}

public class PurchasesManager : MonoBehaviour {
  private string idProductTrigger;
  private string idComboTrigger;
  public ProductPack[] products;
  // Start is called before the first frame update
  void Start () {
    DontDestroyOnLoad (gameObject);
  }

  public void BuyIAPPack (string idProduct) {
    if (products.Length > 0) {
      for (int i = 0; i < products.Length; i++) {
        if (products[i].idProduct.Equals (idProduct)) {
          BuyProductID (products[i].idProduct);
          idProductTrigger = products[i].idProduct;
        }
      }
    }
  }

  private void BuyProductID (string productId) {
    SDKManager.Instance.Pay (delegate {
      GenericSingleton<TreasureManager>.Instance.IncreaseCoin ((int) System.Array.Find (products, pack => pack.idProduct.Equals (productId)).value);
      GenericSingleton<TreasureManager>.Instance.SaveCoinPref (GenericSingleton<TreasureManager>.Instance.curCoin);
    });
  }
}
