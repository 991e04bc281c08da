/*
 * Shows one coin offer chosen by index and grants its coins after a video. DisplayItem runs on
 * enable and writes the amount and a fixed label for indexes 0 to 4; other indexes leave the texts
 * untouched. BuyItem asks SDKManager to play a video, and its callback adds the amount shown in
 * txtValue to the coin total and saves it. Indexes outside 0 to 4 do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPItem : MonoBehaviour
{
    public int index;
    public Text txtValue;
    public Text txtPrice;

    void OnEnable()
    {
        DisplayItem();
    }

    /// <summary>
    /// Amounts by index: 0 gives 500, 1 gives 600, 2 gives 700, 3 gives 800 and 4 gives 1000.
    /// </summary>
    void DisplayItem()
    {
        switch( index )
        {
            case 0:
            txtValue.text = "500";
            txtPrice.text = "看视频";
            break;

            case 1:
            txtValue.text = "600";
            txtPrice.text = "看视频";
            break;

            case 2:
            txtValue.text = "700";
            txtPrice.text = "看视频";
            break;

            case 3:
            txtValue.text = "800";
            txtPrice.text = "看视频";
            break;

            case 4:
            txtValue.text = "1000";
            txtPrice.text = "看视频";
            break;

            default:
            break;
        }
    }

    public void BuyItem()
    {
        switch( index )
        {
            case 0:
            SDKManager.Instance.Video( delegate {
                // The amount is parsed from the label when the callback runs rather than stored,
                // so txtValue must hold digits only. With index 2 it reads 700, and the saved
                // total is the new curCoin.
                GenericSingleton<TreasureManager>.Instance.IncreaseCoin( int.Parse(txtValue.text) );
                GenericSingleton<TreasureManager>.Instance.SaveCoinPref( GenericSingleton<TreasureManager>.Instance.curCoin );
            }, null);
            break;

            case 1:
            SDKManager.Instance.Video( delegate {
                GenericSingleton<TreasureManager>.Instance.IncreaseCoin( int.Parse(txtValue.text) );
                GenericSingleton<TreasureManager>.Instance.SaveCoinPref( GenericSingleton<TreasureManager>.Instance.curCoin );
            }, null);
            break;

            case 2:
            SDKManager.Instance.Video( delegate {
                GenericSingleton<TreasureManager>.Instance.IncreaseCoin( int.Parse(txtValue.text) );
                GenericSingleton<TreasureManager>.Instance.SaveCoinPref( GenericSingleton<TreasureManager>.Instance.curCoin );
            }, null);
            break;

            case 3:
            SDKManager.Instance.Video( delegate {
                GenericSingleton<TreasureManager>.Instance.IncreaseCoin( int.Parse(txtValue.text) );
                GenericSingleton<TreasureManager>.Instance.SaveCoinPref( GenericSingleton<TreasureManager>.Instance.curCoin );
            }, null);
            break;

            case 4:
            SDKManager.Instance.Video( delegate {
                GenericSingleton<TreasureManager>.Instance.IncreaseCoin( int.Parse(txtValue.text) );
                GenericSingleton<TreasureManager>.Instance.SaveCoinPref( GenericSingleton<TreasureManager>.Instance.curCoin );
            }, null);
            break;

            default:
            break;
        }
    }
}
