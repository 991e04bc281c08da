/*
 * Fills a loading bar over about a second, then after one more second opens the story or home
 * dialog and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartGame : Dialog<UIStartGame>
{
    float progress = 0;
    public Image imgLoading;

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
        LoadingProcess();
    }

    void LoadingProcess()
    {
        imgLoading.fillAmount = progress;

        // Adds 0.05 every 0.05 s, about twenty calls. Once progress reaches 1 it is pinned there
        // and GoToGame is scheduled one second later.
        if( progress < 1f )
        {
            progress += 0.05f;
            Invoke("LoadingProcess",0.05f);
        }

        else
        {
            progress = 1;
            Invoke("GoToGame",1);
        }
    }

    void GoToGame()
    {
        if( !GenericSingleton<TutsManager>.Instance.tutorials.isStory )
        {
            UIStory.Show();
        }

        else
        {
            UIHome.Show();
        }
        Hide();
    }
}
