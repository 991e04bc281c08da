/*
 * Collection tutorial dialog that, whenever its object is destroyed, marks isCollected, saves the
 * tutorial state and plays a click.
 */
using UnityEngine;

public class UICollectedTut : Dialog<UICollectedTut>
{
    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    void OnDestroy()
    {
        GenericSingleton<TutsManager>.Instance.tutorials.isCollected = true;
        GenericSingleton<TutsManager>.Instance.SaveTut();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }
}
