/*
 * Checks that progress written through the game's own save calls survives a restart: coins, an
 * unlocked level, a tutorial flag, the sound switch and a skin are set, then the scene is unloaded
 * and loaded again and each value is read back.
 */
using UnityEngine;
using Xunit;

public class SavedTests : GameTest
{
    [Fact] // Jobs 9, 13, 16, 25: what the managers save is there when the game starts again
    public void SavedData_IsLoadedWhenTheGameStartsAgain()
    {
        Treasure.IncreaseCoin(70);
        // Raising the coins alone writes no saved key; the explicit save call is what stores them.
        Assert.False(PlayerPrefs.HasKey("curCoin"));
        Treasure.SaveCoinPref(Treasure.curCoin);
        Levels.UnlockNewLevel();
        Tuts.tutorials.isSwing = true;
        Tuts.SaveTut();
        GenericSingleton<SoundManager>.Instance.OnSwitchAudio();
        Characters.AddNormalSkin(5);
        Assert.Empty(Host.Errors);

        Host.Unload();
        Scene.Load();
        Assert.Equal(70, Treasure.curCoin);
        Assert.Equal(1, Levels.levelUnlocked);
        Assert.True(Tuts.tutorials.isSwing);
        Assert.False(Tuts.tutorials.isStory);
        Assert.False(GenericSingleton<SoundManager>.Instance.isOnSound);
        Assert.Contains(5, Characters.data.owneds[0].unlocked);
    }
}
