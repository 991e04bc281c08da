/*
 * Reward dialog whose close, whether from code or a button, plays a click after closing.
 */
using UnityEngine;

public class UIGetReward : Dialog<UIGetReward>
{
    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public void CloseThisUI()
    {
        Hide();
    }
}
