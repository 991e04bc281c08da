/*
 * Main menu dialog. Show opens it, loads the equipped character and plays a click. Hide broadcasts
 * a ClearIntro event before closing. While open, it listens for AnyUIClose so it can shut itself,
 * and its buttons open the rate, shop and IAP dialogs or move on to level selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHome : Dialog<UIHome>
{
    public static void Show()
    {
        Open();
        GenericSingleton<CharactersManager>.Instance.LoadCharacterEquipted();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public static void Hide()
    {
        GenericDelegate<UiEvents.ClearIntro>.TriggerEvent(new UiEvents.ClearIntro { isClear = true });

        Close();
    }

    void Start()
    {
        GenericSingleton<MainCamera>.Instance.OnIgnorePosition();
        GenericSingleton<Background>.Instance.ReturnBackground();
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent += CloseSuddenly;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent -= CloseSuddenly;
    }

    void CloseSuddenly(UiEvents.AnyUIClose eventparam)
    {
        if (eventparam.isClose)
        {
            Hide();
        }
    }

    public void OpenRate()
    {
        UIRate.Show();
    }

    public void OpenShop()
    {
        UICharacterShop.Show();
    }

    public void SelectLevel()
    {   
        // In trial mode the level picker is skipped and the gameplay UI opens directly; in both
        // cases the home screen then closes.
        if(!GenericSingleton<GameRemote>.Instance.isTrial)
        {
            UISelectLevel.Show();
        }
        else
        {
            UIGamePlay.Show();
        }
        Hide();
    }

    public void OpenIAPShop()
    {
        UIIAP.Show();
        GenericDelegate<UiEvents.IAPOpen>.TriggerEvent(new UiEvents.IAPOpen { isOpen = true });
    }
}
