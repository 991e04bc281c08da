/*
 * Shop tutorial dialog that sets isOpenShop and saves the tutorial state the first time it is
 * enabled; later enables skip the save. CloseTut only plays a click.
 */
using UnityEngine;

public class UICharacterShopTut : Dialog<UICharacterShopTut>
{
    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    void OnEnable()
    {
        DisplayDescription();
    }

    void DisplayDescription()
    {
        if( !GenericSingleton<TutsManager>.Instance.tutorials.isOpenShop )
        {
            GenericSingleton<TutsManager>.Instance.tutorials.isOpenShop = true;
            GenericSingleton<TutsManager>.Instance.SaveTut();
        }
    }

    public void CloseTut()
    {
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }
}
