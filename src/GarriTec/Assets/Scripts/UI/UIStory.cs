/*
 * Story slideshow that shows one sprite from sprStorys at a time and sets the pause flag while
 * shown. NextStory steps through the sprites. After the last one it saves the story as seen,
 * switches to ARCADE, opens gameplay and builds the selected level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStory : Dialog<UIStory>
{
    public Image imgStory;
    public Sprite[] sprStorys;

    private int storyOrder;

    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    void OnEnable()
    {
        FillStory();
    }

    void FillStory()
    {
        GenericSingleton<GameRemote>.Instance.isPause = true;

        // With no sprites the image is left unchanged, and the first NextStory call ends the
        // story.
        if (sprStorys.Length > 0)
        {
            imgStory.sprite = sprStorys[storyOrder];
        }
    }

    public void NextStory()
    {
        // For example, with 3 sprites, calls at order 0 and 1 advance, and a call at order 2
        // finishes.
        if (storyOrder < sprStorys.Length - 1)
        {
            storyOrder++;
            FillStory();
        }
        else
        {
            GenericSingleton<TutsManager>.Instance.tutorials.isStory = true;
            GenericSingleton<TutsManager>.Instance.SaveTut();
            GenericSingleton<GameRemote>.Instance.mode = GAME_MODE.ARCADE;
            UIGamePlay.Show();
            GenericSingleton<LevelsManager>.Instance.CreateLevelArcade(GenericSingleton<LevelsManager>.Instance.levelSelecting);
            Hide();
        }

        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }
}
