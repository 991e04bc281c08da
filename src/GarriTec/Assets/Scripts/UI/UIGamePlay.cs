/*
 * In-game heads-up display that shows the current and next level numbers and a progress bar. Start
 * fills the labels and subscribes to stickman state events, and OnDestroy unsubscribes. Each frame
 * the bar creeps toward the ratio of GameRemote's current points to completion points. A DYING
 * state stops tracking and drains the bar, REGEN resumes it, and WINNING closes the screen. The
 * pause button opens the pause dialog and sets GameRemote's pause flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : Dialog<UIGamePlay>
{
    public Text txtCurLevel;
    public Text txtNextLevel;
    public Image imgProgress;

    bool isPlay;
    float amount;

    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    void Start()
    {
        SetupUI();

        GenericDelegate<STICKMAN_STATE>.TheEvent += OnStickmanControlUI;
    }

    void Update()
    {
        DisplayProgress();
    }

    void OnDestroy()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent -= OnStickmanControlUI;
    }

    void SetupUI()
    {
        isPlay = true;
        amount = 0;
        txtCurLevel.text = (GenericSingleton<LevelsManager>.Instance.levelSelecting + 1).ToString();

        // On the last level there is no next one, so both labels show the same number. For
        // example, with 5 levels, levelSelecting 4 gives 5 and 5, while levelSelecting 2 gives 3
        // and 4.
        if (GenericSingleton<LevelsManager>.Instance.levelSelecting < GenericSingleton<LevelsManager>.Instance.levels.Length - 1)
        {
            txtNextLevel.text = (GenericSingleton<LevelsManager>.Instance.levelSelecting + 2).ToString();
        }
        else
        {
            txtNextLevel.text = (GenericSingleton<LevelsManager>.Instance.levelSelecting + 1).ToString();
        }

        // Only ARCADE mode switches on the progress bar's parent; in other modes its active state
        // is left unchanged.
        switch (GenericSingleton<GameRemote>.Instance.mode)
        {
            case GAME_MODE.ARCADE:
                imgProgress.transform.parent.gameObject.SetActive(true);
                break;
        }
    }

    void OnStickmanControlUI(STICKMAN_STATE paramState)
    {
        switch (paramState)
        {
            case STICKMAN_STATE.WINNING:
                Hide();
                break;

            case STICKMAN_STATE.DYING:
                // Resetting amount means that after REGEN the fill restarts from zero and climbs
                // back toward the current ratio.
                isPlay = false;
                amount = 0;
                break;

            case STICKMAN_STATE.REGEN:
                isPlay = true;
                break;
        }
    }

    public void ShowIGM()
    {
        UIPause.Show();
        GenericSingleton<GameRemote>.Instance.isPause = true;
    }

    void DisplayProgress()
    {
        if (isPlay)
        {
            // For example, 30 of 120 points gives a target fill of 0.25.
            float curPercent = GenericSingleton<GameRemote>.Instance.pointCurrent / GenericSingleton<GameRemote>.Instance.pointComplete;

            if (amount < curPercent)
            {
                // The fill rises by one unit per second. Because it is compared before adding, it
                // can overshoot the target by up to one frame's delta.
                amount += Time.deltaTime;
            }

            imgProgress.fillAmount = amount;
        }
        else
        {
            // While not playing, the bar drains at one unit per second until it is empty. amount
            // already holds zero for the next run.
            if (imgProgress.fillAmount > 0)
            {
                imgProgress.fillAmount -= Time.deltaTime;
            }
        }
    }
}
