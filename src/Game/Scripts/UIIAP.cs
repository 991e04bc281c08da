/*
 * Opens and closes the purchase dialog, broadcasting IAPOpen true on show and false on hide; the
 * character shop uses this to hide its back button.
 */
using UnityEngine;

public class UIIAP : Dialog<UIIAP>
{
    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();

        GenericDelegate<UiEvents.IAPOpen>.TriggerEvent(new UiEvents.IAPOpen{isOpen = true});
    }

    public static void Hide()
    {
        GenericDelegate<UiEvents.IAPOpen>.TriggerEvent(new UiEvents.IAPOpen{isOpen = false});
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();

        Close();
    }

    public void CloseThis()
    {
        Hide();
    }
}
