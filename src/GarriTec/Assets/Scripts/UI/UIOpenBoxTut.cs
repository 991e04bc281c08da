/*
 * Box-opening tutorial that plays the collected-box icon animation when enabled. When destroyed,
 * it collects the reward of the first box on the level-complete screen and saves the tutorial as
 * done. UILevelComplete, with at least one box, must therefore still exist at that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOpenBoxTut : Dialog<UIOpenBoxTut>
{
    public Animator icoAnimator;

    public static void Show()
    {
        Open();

        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    void OnEnable()
    {
        icoAnimator.Play("icoCollectedBox");
    }

    void OnDestroy()
    {
        UILevelComplete.Instance.collectdBoxs[0].GetComponent<CollectedBox>().CollectReward();
        GenericSingleton<TutsManager>.Instance.tutorials.isOpenBox = true;
        GenericSingleton<TutsManager>.Instance.SaveTut();
    }

    public void CloseTut()
    {
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }
}
