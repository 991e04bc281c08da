/*
 * Level-complete dialog that pays the level reward, shows the collected boxes and offers next
 * level or home. Each OnEnable checks the box tutorial, lights the collected boxes, credits and
 * saves coins, unlocks the next level and hides Next on the final one. It subscribes to the
 * AnyUIClose and ButtonNextInteractive events in OnEnable and unsubscribes in OnDestroy. Hide
 * stops the cheering sound, plays a click and closes after telling TreasureManager to clear its
 * temporary values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelComplete : Dialog<UILevelComplete>
{
    public Button btnNext;
    public Button btnX2;
    public Button[] collectdBoxs;

    public static void Show()
    {
        Open();
        GenericSingleton<MainCamera>.Instance.OnIgnorePosition();
    }

    public static void Hide()
    {
        GenericSingleton<TreasureManager>.Instance.ClearTemp();
        GenericSingleton<SoundManager>.Instance.StopSfxCheering();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
        Close();
    }

    void OnEnable()
    {
        ShowTutorial();
        ShowCollectedBox(GenericSingleton<TreasureManager>.Instance.collectedBox);
        // Rewarded must run before NextLevelControl. It compares levelSelecting with
        // levelUnlocked, and the UnlockNewLevel call in NextLevelControl may change levelUnlocked
        // first.
        Rewarded();
        NextLevelControl();
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent += CloseSuddenly;
        GenericDelegate<UiEvents.ButtonNextInteractive>.TheEvent += TurnOnNextLevel;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent -= CloseSuddenly;
        GenericDelegate<UiEvents.ButtonNextInteractive>.TheEvent -= TurnOnNextLevel;
    }

    /// <summary>
    /// Only turns Next on; a false isInteractive leaves the button as it is.
    /// </summary>
    void TurnOnNextLevel(UiEvents.ButtonNextInteractive eventparam)
    {
        if (eventparam.isInteractive)
        {
            btnNext.interactable = true;
        }
    }

    void CloseSuddenly(UiEvents.AnyUIClose eventparam)
    {
        if (eventparam.isClose)
        {
            Hide();
        }
    }

    public void NextLevel()
    {
        // Advances and builds the next level when one exists. For example, with 10 levels,
        // levelSelecting 8 moves to 9, but at 9 the home screen opens instead. Hide runs in both
        // cases.
        if (GenericSingleton<LevelsManager>.Instance.levelSelecting < GenericSingleton<LevelsManager>.Instance.levels.Length - 1)
        {
            GenericSingleton<LevelsManager>.Instance.levelSelecting++;
            GenericSingleton<LevelsManager>.Instance.CreateLevelArcade(GenericSingleton<LevelsManager>.Instance.levelSelecting);
            UIGamePlay.Show();
        }
        else
        {
            UIHome.Show();
        }


        Hide();
    }

    public void BackToHome()
    {
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.CLEAN);

        UIHome.Show();
        Hide();
    }

    /// <summary>
    /// Nothing in this dialog turns the button back on after this.
    /// </summary>
    public void RewardX2Complete()
    {
        btnX2.interactable = false;
    }

    void NextLevelControl()
    {
        GenericSingleton<LevelsManager>.Instance.UnlockNewLevel();

        // The Next button is hidden only when the selected level is the last index.
        if (GenericSingleton<LevelsManager>.Instance.levelSelecting < GenericSingleton<LevelsManager>.Instance.levels.Length - 1)
        {
            btnNext.gameObject.SetActive(true);
        }
        else
        {
            btnNext.gameObject.SetActive(false);
        }
    }

    public void Rewarded()
    {
        int rewardValue;

        // Replaying a level below levelUnlocked pays half, using integer division. For example,
        // with levelReward 25, level 2 pays 12 when levelUnlocked is 5, and the full 25 when
        // levelSelecting equals levelUnlocked.
        if (GenericSingleton<LevelsManager>.Instance.levelSelecting < GenericSingleton<LevelsManager>.Instance.levelUnlocked)
        {
            rewardValue = GenericSingleton<LevelsManager>.Instance.levelReward / 2;
        }
        else
        {
            rewardValue = GenericSingleton<LevelsManager>.Instance.levelReward;
        }

        GenericSingleton<TreasureManager>.Instance.IncreaseCoin(rewardValue);
        GenericSingleton<TreasureManager>.Instance.SaveCoinPref(GenericSingleton<TreasureManager>.Instance.curCoin);
    }

    public void RewardAgain()
    {
        // Credits tempCoin and saves the balance, then zeroes tempCoin so a repeat call adds
        // nothing.
        GenericSingleton<TreasureManager>.Instance.IncreaseCoin(GenericSingleton<TreasureManager>.Instance.tempCoin);
        GenericSingleton<TreasureManager>.Instance.SaveCoinPref(GenericSingleton<TreasureManager>.Instance.curCoin);

        GenericSingleton<TreasureManager>.Instance.tempCoin = 0;
    }

    void ShowCollectedBox(int param)
    {
        // The loop index is one-based, so box i is lit when param >= i. For example, 2 collected
        // boxes out of 3 enables the first two and disables the third; 0 disables all of them.
        for (int i = 1; i < collectdBoxs.Length + 1; ++i)
        {
            if (param >= i)
            {
                collectdBoxs[i - 1].interactable = true;
                collectdBoxs[i - 1].GetComponent<CollectedBox>().ShowFxItem(true);
            }
            else
            {
                collectdBoxs[i - 1].interactable = false;
                collectdBoxs[i - 1].GetComponent<CollectedBox>().ShowFxItem(false);
            }
        }
    }

    void ShowTutorial()
    {
        // Opens only when at least one box was collected and the box tutorial has not yet been
        // marked done.
        if (GenericSingleton<TreasureManager>.Instance.collectedBox > 0 && !GenericSingleton<TutsManager>.Instance.tutorials.isOpenBox)
        {
            GenericSingleton<TutsManager>.Instance.OpenBoxTut();
        }
    }
}
