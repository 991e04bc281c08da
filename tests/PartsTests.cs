/*
 * Checks single scene parts in isolation: each test calls a component or a static Show directly,
 * then reads sprite names, texts, material names, saved preferences, printed sound lines and
 * Time.timeScale. Frames are advanced with Wait or Host.Frame only where a change needs time to
 * happen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact] // Job 16
    public void SoundButton_TurnsSoundOffAndOn_Saved_NothingPlaysWhileOff()
    {
        UIHome.Show();
        Wait(0.1f);
        var button = Live<ButtonSound>();
        button.SwitchAudio();
        Assert.Equal("soundOff", button.GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("isOnSound", 1));
        // Clears the output so the next check sees only what opening the rate dialog printed; with
        // sound off it must print no sound line.
        Heard();
        UIRate.Show();
        Assert.DoesNotContain("[sound]", Heard());
        button.SwitchAudio();
        Assert.Equal("soundOn", button.GetComponent<Image>().sprite.name);
        // Sound is back on, so closing the dialog must print the click.
        UIRate.Instance.CloseThisUI();
        Assert.Contains("[sound] click", Heard());
    }

    [Fact] // Job 16
    public void ButtonEffector_ScalesAndSwapsSprites_ThenReturns()
    {
        UIHome.Show();
        Wait(0.1f);
        var effector = Live<ButtonEffector>();
        effector.ScaleOnClick(1.2f);
        Assert.Equal((1.2f, "playPressed"), (effector.transform.localScale.x, effector.GetComponent<Image>().sprite.name));
        // 0.2 s is 12 frames, enough for the click scale and the pressed sprite to return to 1 and
        // play.
        Wait(0.2f);
        Assert.Equal((1f, "play"), (effector.transform.localScale.x, effector.GetComponent<Image>().sprite.name));
        // Pointer-down scaling holds with no wait until ReturnScale is called.
        effector.ScalePointerDown(0.9f);
        Assert.Equal((0.9f, "playPressed"), (effector.transform.localScale.x, effector.GetComponent<Image>().sprite.name));
        effector.ReturnScale();
        Assert.Equal(1f, effector.transform.localScale.x);
    }

    [Fact] // Job 17
    public void TextCoin_ShowsCoins_CountsUpWithAClang_ShowsTheGainRisingThenHidden()
    {
        UIHome.Show();
        Wait(0.1f);
        var coins = Live<TextCoin>();
        Assert.Equal("0", coins.GetComponent<Text>().text);
        coins.isCounter = true;
        Heard();
        // With isCounter set, the text counts up: right after gaining 150 it reads 10, and only a
        // second later does it read 150, while the floating +150 text rises; 0.5 s after that the
        // floating text is deactivated.
        Treasure.IncreaseCoin(150);
        Assert.Equal("10", coins.GetComponent<Text>().text);
        var motion = GameObject.Find("coinMotion(Clone)");
        Assert.Equal("+150", motion.GetComponent<Text>().text);
        float y = motion.transform.position.y;
        Wait(1);
        Assert.Equal("150", coins.GetComponent<Text>().text);
        Assert.Contains("[sound] clang", Heard());
        Assert.True(motion.transform.position.y > y);
        Wait(0.5f);
        Assert.False(motion.activeSelf);
    }

    [Fact] // Job 18
    public void Backgrounds_SetTheThemeAndBothQuads_QuadsScrollWithTheCamera()
    {
        var background = GenericSingleton<Background>.Instance;
        // Indexes 0 and 1 follow creation order; the test takes the first quad as the front one.
        var front = Live<QuadController>(0).GetComponent<MeshRenderer>();
        var back = Live<QuadController>(1).GetComponent<MeshRenderer>();
        Wait(0.1f);
        background.CreateTrainingBackground();
        Assert.Equal(("training", "training_front", "training_back"), (SpriteOf(background), front.material.name, back.material.name));
        background.RandomArcadeBackground();
        // Substring(5) drops the five letters of the theme prefix, so theme3 gives 3, and both
        // quad materials must use that same index.
        string index = SpriteOf(background).Substring(5);
        Assert.NotEqual("0", index);
        Assert.Equal(("front" + index, "back" + index), (front.material.name, back.material.name));
        background.ReturnBackground();
        Assert.Equal(("theme0", "front0", "back0"), (SpriteOf(background), front.material.name, back.material.name));
        Assert.Equal(1, Count<NodeIntro>());

        // One frame after the camera moves to x 20, the front offset is 2 and the back offset 1,
        // so the front scrolls twice as fast as the back.
        Camera.main.transform.position = new Vector3(20, 0, -10);
        Host.Frame();
        Assert.Equal(2, front.material.mainTextureOffset.x, 3);
        Assert.Equal(1, back.material.mainTextureOffset.x, 3);
    }

    [Fact] // Job 19
    public void EffectPool_ShowsTheNextEffectWhereAsked_HiddenAfterItsLifeUnlessLooping()
    {
        var call = new EffectsEvents.CallEffects { type = EFFECT_TYPE.FX_COINS, position = new Vector3(1, 2), rotation = Quaternion.identity };
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(call);
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(call);
        // Two calls give two live effects, so an effect already shown is not reused for the next
        // call.
        Assert.Equal(2, Host.Components(typeof(EffectController)).Count);
        Assert.Equal(new Vector3(1, 2), Live<EffectController>().transform.position);
        Wait(0.8f);
        Assert.False(Shown(EFFECT_TYPE.FX_COINS));

        var pool = GameObject.Find("pool_FX_DEATH").transform;
        // Every pooled death effect is set to loop, because any of them may be handed out; after 2
        // s one is still live under its clone name.
        for (int i = 0; i < pool.childCount; i++) pool.GetChild(i).GetComponent<EffectController>().isLoop = true;
        call.type = EFFECT_TYPE.FX_DEATH;
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(call);
        Wait(2);
        Assert.True(Shown(EFFECT_TYPE.FX_DEATH));
    }

    [Fact] // Job 20
    public void Shadow_FollowsTheSprite_Flip_PositionAndRotation()
    {
        var player = Play(0);
        var shadow = GameObject.Find("playershadow").GetComponent<SpriteRenderer>();
        Assert.Equal(SpriteOf(player), shadow.sprite.name);
        Assert.Equal(Remote.shadowColor.a, shadow.color.a);
        Assert.Equal(Remote.shadowLayer, shadow.sortingOrder);
        player.transform.position = new Vector3(5, 2);
        player.transform.rotation = Quaternion.Euler(0, 0, 30);
        Host.Frame();
        // The shadow keeps the player's x and offsets y by shadowPosY; rotation is compared as the
        // quaternion z, about 0.2588 for 30 degrees, to four places.
        Assert.Equal(new Vector3(5, 2 + Remote.shadowPosY), shadow.transform.position);
        Assert.Equal(player.transform.rotation.z, shadow.transform.rotation.z, 4);
    }

    [Fact] // Job 21
    public void CharacterPreview_CyclesThroughTheCharacters_EverySecond()
    {
        UIHome.Show();
        Wait(0.1f);
        var preview = Live<ImgCharacterPreview>().GetComponent<Image>();
        Assert.Equal("char1_preview", preview.sprite.name);
        // 0.75 s is 45 frames, in which the preview moves from the first character to the second.
        Wait(0.75f);
        Assert.Equal("char2_preview", preview.sprite.name);
    }

    [Fact] // Job 22
    public void TutorialClosers_StopTimeWhenShown_CloseOnTapOrButton_RestoreTime()
    {
        UISwingTut.Show();
        Assert.Equal(0, Time.timeScale);
        // At timeScale 0 the frame still runs Update, with zero deltaTime, and the tutorial stays
        // open until a Fire1 release.
        Host.Frame();
        Assert.True(UISwingTut.Instance);
        Release();
        Wait(0.1f);
        Assert.False(UISwingTut.Instance);
        Assert.Equal(Remote.defaultTime, Time.timeScale);

        // This tutorial leaves time at defaultTime and closes through its PointerCloseTut.
        UICharacterShopTut.Show();
        Assert.Equal(Remote.defaultTime, Time.timeScale);
        Live<PointerCloseTut>().CloseTuttorial();
        Wait(0.1f);
        Assert.False(UICharacterShopTut.Instance);
    }

    [Fact] // Job 26
    public void GameRemote_TimeControl_PauseOnDying_ResumeOnRegen_CleanResets_SpawnIntro()
    {
        Remote.StopTime();
        Assert.Equal(0, Time.timeScale);
        Remote.SlowMotionTime();
        Assert.Equal(Remote.slowTime, Time.timeScale);
        Remote.RestoreTime();
        Assert.Equal(Remote.defaultTime, Time.timeScale);

        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.DYING);
        Assert.True(Remote.isPause);
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.REGEN);
        Assert.False(Remote.isPause);
        Remote.pointCurrent = 7;
        Remote.StopTime();
        // StopTime comes first to show that CLEAN restores time as well as clearing the points.
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.CLEAN);
        Assert.Equal((0f, Remote.defaultTime), (Remote.pointCurrent, Time.timeScale));

        Remote.transform.position = new Vector3(1, 1);
        Remote.SpawnIntro();
        Assert.Equal(new Vector3(1, 1), Live<NodeIntro>().transform.position);
    }

    [Fact] // Job 26: isClearPref wipes the saved data
    public void GameRemote_IsClearPref_WipesSavedData()
    {
        Treasure.SaveCoinPref(40);
        Remote.isClearPref = true;
        // Deactivating then reactivating with isClearPref set is expected to delete curCoin
        // without running a frame.
        Remote.gameObject.SetActive(false);
        Remote.gameObject.SetActive(true);
        Assert.False(PlayerPrefs.HasKey("curCoin"));
    }
}
