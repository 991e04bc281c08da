/*
 * Drives each screen through the same public calls its buttons use, then checks which screen
 * instances still exist, using the GameTest helpers Wait, Swipe, Live, Count and Heard. The tests
 * cover loading, the story, Home, level selection with paging, pause, rating and the reward
 * dialog. Flags such as the story tutorial or trial mode are set inside the test that needs them,
 * before the screen is shown.
 */
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
    [Fact] // Job 1
    public void Loading_FillsToOne_ThenOpensTheStory_FirstTime()
    {
        UIStartGame.Show();
        // After 1.2 seconds the loading bar is exactly full, but the switch to the story only
        // shows after one more second.
        Wait(1.2f);
        Assert.Equal(1, UIStartGame.Instance.imgLoading.fillAmount);
        Wait(1);
        Assert.True(UIStory.Instance);
        Assert.False(UIStartGame.Instance);
    }

    [Fact] // Job 1: once the story is seen, loading goes to Home
    public void Loading_GoesHome_OnceTheStoryIsSeen()
    {
        // With the story flag already set, the same loading path ends on Home instead.
        Tuts.tutorials.isStory = true;
        UIStartGame.Show();
        Wait(3);
        Assert.True(UIHome.Instance);
        Assert.False(UIStory.Instance);
    }

    [Fact] // Job 2
    public void Story_PagesThrough_ThenSavesAndStartsTheSelectedLevel()
    {
        UIStory.Show();
        Assert.Equal("story1", UIStory.Instance.imgStory.sprite.name);
        // Three NextStory calls page past the last image, and the short wait lets the close finish
        // before the checks that the flag was saved as JSON and that arcade play began with one
        // level.
        UIStory.Instance.NextStory();
        Assert.Equal("story2", UIStory.Instance.imgStory.sprite.name);
        UIStory.Instance.NextStory();
        UIStory.Instance.NextStory();
        Wait(0.2f);
        Assert.False(UIStory.Instance);
        Assert.Contains("\"isStory\":true", PlayerPrefs.GetString("tutorials"));
        Assert.Equal(GAME_MODE.ARCADE, Remote.mode);
        Assert.True(UIGamePlay.Instance);
        Assert.Equal(1, Count<LevelController>());
    }

    [Fact] // Job 3
    public void Home_ResetsCameraAndBackground_ShowsTheIntro_AndLeavingClearsIt()
    {
        // The camera is moved away first, so opening Home is what puts it back at (0, 0, -10).
        Camera.main.transform.position = new Vector3(30, 2, -10);
        UIHome.Show();
        Wait(0.1f);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal("theme0", SpriteOf(GenericSingleton<Background>.Instance));
        Assert.Equal("front0", Live<QuadController>().GetComponent<MeshRenderer>().material.name);
        var intro = Live<NodeIntro>();
        // Only the first 11 characters are compared, so any suffix on the current sprite name is
        // ignored.
        Assert.Equal("char0_swing", SpriteOf(intro.target.transform).Substring(0, 11));

        // Rate, character shop and coin shop open on top of Home without closing it; only
        // SelectLevel replaces Home, and it also removes the intro node.
        UIHome.Instance.OpenRate();
        UIHome.Instance.OpenShop();
        UIHome.Instance.OpenIAPShop();
        Assert.True(UIRate.Instance && UICharacterShop.Instance && UIIAP.Instance);
        UIHome.Instance.SelectLevel();
        Wait(0.1f);
        Assert.True(UISelectLevel.Instance);
        Assert.False(UIHome.Instance);
        Assert.Equal(0, Count<NodeIntro>());
    }

    [Fact] // Job 3: on a trial, Select level plays at once
    public void Home_SelectLevel_OnATrial_OpensThePlayScreen()
    {
        // Trial mode skips the level list, so SelectLevel goes straight to play.
        Remote.isTrial = true;
        UIHome.Show();
        UIHome.Instance.SelectLevel();
        Wait(0.1f);
        Assert.True(UIGamePlay.Instance);
        Assert.False(UISelectLevel.Instance);
    }

    [Fact] // Job 4
    public void SelectLevel_ShowsAPageOfButtons_SwipesPages_AndCreatesAnUnlockedLevel()
    {
        // With levelUnlocked at 1, the first button shows as passed and the second as current.
        Levels.levelUnlocked = 1;
        UISelectLevel.Show();
        Wait(0.1f);
        var first = Live<ButtonLevel>(0);
        var second = Live<ButtonLevel>(1);
        Assert.Equal(("1", "levelPassed"), (first.txtLevel.text, first.GetComponent<UnityEngine.UI.Image>().sprite.name));
        Assert.Equal(("2", "levelCurrent"), (second.txtLevel.text, second.GetComponent<UnityEngine.UI.Image>().sprite.name));
        Assert.Equal("dotStaying", Live<PageDot>(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The notice text stays null here, unlike the next test where levelUnlocked is 2.
        Assert.Null(UISelectLevel.Instance.txtNotify.text);

        // Dragging from x 600 to 100 turns one page: the same first button object is reused with
        // index 2 and a locked sprite, and the second dot becomes active.
        Swipe(600, 100);
        Assert.Equal((2, "levelLocked"), (first.index, first.GetComponent<UnityEngine.UI.Image>().sprite.name));
        Assert.Equal("dotStaying", Live<PageDot>(1).GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Dragging the other way returns to the first page.
        Swipe(100, 600);
        Assert.Equal(0, first.index);

        // CreateLevel on the second button selects zero-based level 1, instantiates the Level2
        // prefab and closes the list.
        second.CreateLevel();
        Wait(0.1f);
        Assert.Equal(1, Levels.levelSelecting);
        Assert.Equal("Level2(Clone)", Live<LevelController>().name);
        Assert.False(UISelectLevel.Instance);
    }

    [Fact] // Job 4: a locked level opens Coming soon; the last level unlocked shows the notice; back goes home
    public void SelectLevel_LockedLevel_OpensComingSoon_AndBackGoesHome()
    {
        // With two levels unlocked the notice appears, and the second button on the next page
        // opens Coming soon without creating a level.
        Levels.levelUnlocked = 2;
        UISelectLevel.Show();
        Wait(0.1f);
        Assert.Equal("More levels coming soon", UISelectLevel.Instance.txtNotify.text);
        Swipe(600, 100);
        Live<ButtonLevel>(1).CreateLevel();
        Assert.True(UIComingSoon.Instance);
        Assert.Equal(0, Count<LevelController>());
        UIComingSoon.Instance.CloseThisUI();
        UISelectLevel.Instance.BackToHome();
        Wait(0.1f);
        Assert.False(UIComingSoon.Instance);
        Assert.False(UISelectLevel.Instance);
        Assert.True(UIHome.Instance);

        // Three levels on pages of three: one page and one dot, and no swipe past it.
        Resources.Load<UISelectLevel>("UISelectLevel").numberButton = 3;
        UISelectLevel.Show();
        Wait(0.1f);
        Assert.Equal(1, Count<PageDot>());
        Swipe(600, 100);
        Assert.Equal(0, Live<ButtonLevel>(0).index);
    }

    [Fact] // Job 10
    public void Pause_StopsTime_CloseResumes_RestartBackHomeAndSelectLevel()
    {
        // Pausing sets timeScale to 0 and raises the pause flag; closing restores
        // Remote.defaultTime, not 1.
        Play(0);
        UIGamePlay.Instance.ShowIGM();
        Assert.Equal((0f, true), (Time.timeScale, Remote.isPause));
        UIPause.Instance.CloseThisUI();
        Wait(0.1f);
        Assert.False(UIPause.Instance);
        Assert.Equal((Remote.defaultTime, false), (Time.timeScale, Remote.isPause));

        var level = Live<LevelController>();
        UIGamePlay.Instance.ShowIGM();
        // The old LevelController reference tests false once destroyed, which shows Restart
        // replaced the level; exactly one level remains.
        UIPause.Instance.RestartLevel();
        Wait(0.1f);
        Assert.False(level);
        Assert.Equal(1, Count<LevelController>());

        UIGamePlay.Instance.ShowIGM();
        // BackToHome and OpenSelectLevel both remove the level; the second case needs a fresh
        // Play(0) because the first left no level.
        UIPause.Instance.BackToHome();
        Wait(0.1f);
        Assert.True(UIHome.Instance);
        Assert.False(UIGamePlay.Instance);
        Assert.Equal(0, Count<LevelController>());

        Play(0);
        UIGamePlay.Instance.ShowIGM();
        UIPause.Instance.OpenSelectLevel();
        Wait(0.1f);
        Assert.True(UISelectLevel.Instance);
        Assert.Equal(0, Count<LevelController>());
    }

    [Fact] // Job 15
    public void Rate_OpensTheStoreLink_AndCloses()
    {
        UIRate.Show();
        // Opening the link is checked through the logged output, and it also closes the dialog.
        UIRate.Instance.OpenStoreLink();
        Wait(0.1f);
        Assert.Contains("market://details?id=com.garritec.linkedstickman", Heard());
        Assert.False(UIRate.Instance);
    }

    [Fact] // Job 27
    public void RewardDialog_ShowsAndCloses()
    {
        UIGetReward.Show();
        Assert.True(UIGetReward.Instance);
        UIGetReward.Instance.CloseThisUI();
        Wait(0.1f);
        Assert.False(UIGetReward.Instance);
        // Closing is expected to play the click sound.
        Assert.Contains("[sound] click", Heard());
    }
}
