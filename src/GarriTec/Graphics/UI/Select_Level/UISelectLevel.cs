/*
 * Paged level picker. Start opens on the page that holds the highest unlocked level, fills the
 * grid with numberButton level buttons and one page dot per page, and subscribes to AnyUIClose.
 * Each frame it compares where a Fire1 press and release landed in world space. A long enough
 * horizontal drag shifts every button's index by one page, redraws the buttons, plays their rotate
 * animations and updates the highlighted dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectLevel : Dialog<UISelectLevel>
{
    int curPage;
    float maxPage;

    Vector2 firstTap;
    Vector2 secondTap;

    public int numberButton;
    public GameObject gridLevel;
    public ButtonLevel btnLevelPrefab;

    public GameObject gridPage;
    public GameObject pageDot;

    public Text txtNotify;
    public string notifyContent;

    public float dragRange = 0.5f;

    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public static void Hide()
    {
        Close();
    }

    void Start()
    {
        SetupUI();

        GenericDelegate<UiEvents.AnyUIClose>.TheEvent += CloseSuddenly;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent -= CloseSuddenly;
    }

    private void Update()
    {
        DragPage();
    }

    void SetupUI()
    {
        // For example, with numberButton 12, levelUnlocked 13 gives page 1, and 30 levels give
        // maxPage (30-1)/12 = 2 in integer division, which means three pages.
        curPage = GenericSingleton<LevelsManager>.Instance.levelUnlocked / numberButton;
        maxPage = (GenericSingleton<LevelsManager>.Instance.levels.Length - 1) / numberButton;

        SpawnButtonLevel();
        SpawnPageDot();

        // The notice shows once levelUnlocked reaches the last level index, for example 29 with 30
        // levels.
        if (GenericSingleton<LevelsManager>.Instance.levelUnlocked >= GenericSingleton<LevelsManager>.Instance.levels.Length - 1)
        {
            txtNotify.text = notifyContent;
        }
        else
        {
            txtNotify.text = null;
        }
    }

    void SpawnButtonLevel()
    {
        for (int i = 0; i < numberButton; ++i)
        {
            var temp = Instantiate(btnLevelPrefab, gridLevel.transform);

            // Both branches yield numberButton * curPage + i; on page 1 with 12 buttons, the
            // indices run from 12 to 23.
            if (curPage == 0)
            {
                temp.index = i;
            }
            else
            {
                temp.index = numberButton * curPage + i;
            }
        }
    }

    void CloseSuddenly(UiEvents.AnyUIClose eventparam)
    {
        if (eventparam.isClose)
        {
            Hide();
        }
    }

    public void BackToHome()
    {
        Hide();
        UIHome.Show();
    }


    void SpawnPageDot()
    {
        // maxPage is the zero-based last page, so maxPage + 1 dots are made; maxPage 2 makes
        // three.
        for (int i = 0; i < maxPage + 1; ++i)
        {
            Instantiate(pageDot, gridPage.transform);
        }

        DisplayPage();
    }

    void DragPage()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            // Positions are converted to world space, so dragRange is measured in world units
            // rather than pixels.
            firstTap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetButtonUp("Fire1"))
        {
            secondTap = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            float diff = Vector2.Distance(firstTap, secondTap);

            // The full distance, not only the horizontal part, must reach dragRange. The direction
            // then depends only on x: a drag to the right goes back a page, a drag to the left
            // goes forward, and an equal x does nothing.
            if (diff >= dragRange)
            {
                if (secondTap.x > firstTap.x)
                {
                    MovePrevPage();
                }

                else if (secondTap.x < firstTap.x)
                {
                    MoveNextPage();
                }
            }
        }
    }

    void MovePrevPage()
    {
        // On page 0 the swipe is ignored, with no index change, animation or sound.
        if (curPage > 0)
        {
            curPage--;

            for (int i = 0; i < gridLevel.transform.childCount; i++)
            {
                // Each index is shifted before DisplayButton, so every button redraws for its new
                // level.
                gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>().index -= numberButton;
                gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>().DisplayButton();
            }

            RotateLeft();
            DisplayPage();
            GenericSingleton<SoundManager>.Instance.PlaySfxSwipePage();
        }
    }

    void MoveNextPage()
    {
        // The final page still holds numberButton buttons even when fewer levels remain, because
        // the button count never changes.
        if (curPage < maxPage)
        {
            curPage++;

            for (int i = 0; i < gridLevel.transform.childCount; i++)
            {
                gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>().index += numberButton;
                gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>().DisplayButton();
            }

            RotateRight();

            DisplayPage();
            GenericSingleton<SoundManager>.Instance.PlaySfxSwipePage();
        }
    }

    void DisplayPage()
    {
        for (int i = 0; i < gridPage.transform.childCount; i++)
        {
            PageDot temp = gridPage.transform.GetChild(i).GetComponent<PageDot>();

            // Only the dot at curPage gets the active sprite; every other dot is set inactive.
            if (i == curPage)
            {
                temp.ChangeStayingSprite(true);
            }
            else
            {
                temp.ChangeStayingSprite(false);
            }
        }
    }

    void RotateRight()
    {
        for (int i = 0; i < gridLevel.transform.childCount; i++)
        {
            ButtonLevel temp = gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>();

            temp.OnRotateRight(i);
        }
    }

    void RotateLeft()
    {
        for (int i = 0; i < gridLevel.transform.childCount; i++)
        {
            ButtonLevel temp = gridLevel.transform.GetChild(i).GetComponent<ButtonLevel>();

            temp.OnRotateLeft(i);
        }
    }
}
