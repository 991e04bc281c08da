/*
 * Swing tutorial dialog. CloseTut clears the pause flag, saves the tutorial as seen and plays a
 * click. Destroying the dialog calls CloseTut again, so these steps repeat after a button close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwingTut : Dialog<UISwingTut>
{
    public static void Show()
    {
        Open();

        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    void OnDestroy()
    {
        CloseTut();
    }

    public void CloseTut()
    {
        GenericSingleton<GameRemote>.Instance.isPause = false;
        GenericSingleton<TutsManager>.Instance.tutorials.isSwing = true;
        GenericSingleton<TutsManager>.Instance.SaveTut();

        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }
}
