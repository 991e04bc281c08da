/*
 * Pause dialog. Show opens it and stops game time; Hide restores time, clears the pause flag and
 * closes. Restart rebuilds the current level. Going home or to level select first broadcasts CLEAN
 * and also closes the gameplay screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : Dialog<UIPause>
{
    public static void Show()
    {
        Open();
        GenericSingleton<GameRemote>.Instance.StopTime();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public static void Hide()
    {
        GenericSingleton<GameRemote>.Instance.RestoreTime();
        GenericSingleton<GameRemote>.Instance.isPause = false;

        GenericSingleton<GameRemote>.Instance.RestoreTime();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
        Close();
    }

    public void CloseThisUI()
    {   
        Hide();
    }

    public void RestartLevel()
    {
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();

        // Only ARCADE mode rebuilds the level; in any other mode the dialog just closes.
        switch (GenericSingleton<GameRemote>.Instance.mode)
        {
            case GAME_MODE.ARCADE:
                GenericSingleton<LevelsManager>.Instance.CreateLevelArcade(GenericSingleton<LevelsManager>.Instance.levelSelecting);
                break;
        }

        Hide();
    }

    public void BackToHome()
    {
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.CLEAN);

        UIHome.Show();
        UIGamePlay.Hide();
        Hide();
    }

    public void OpenSelectLevel()
    {
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.CLEAN);

        UISelectLevel.Show();
        UIGamePlay.Hide();
        Hide();
    }
}
