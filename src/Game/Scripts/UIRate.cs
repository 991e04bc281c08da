/*
 * Rating prompt that plays a click on both open and close.
 */
using UnityEngine;

public class UIRate : Dialog<UIRate>
{
    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public static void Hide()
    {
        Close();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public void OpenStoreLink()
    {
        // Opens the app's store page through a market URL built from Application.identifier, then
        // closes the dialog.
        Application.OpenURL("market://details?id=" + Application.identifier);
        CloseThisUI();
    }

    public void CloseThisUI()
    {
        Hide();
    }
}
