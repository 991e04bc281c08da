/*
 * Plays whole levels: Play builds a level and returns the player, and the tests move transforms,
 * tap and release Fire1, and deliver physics contacts with Host.Trigger or Host.Collide. Contacts
 * run synchronously, so their effects are asserted before any frame passes. Results are read from
 * sprites, animator states, hinge joints, rigidbodies, the camera, coins and the saved tutorial
 * JSON; one test reaches a bot's private FindNode through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact] // Job 5
    public void Level_StartsThePlayer_TapHooksTheNearestNode_ReleaseLetsGo_ProgressCounts()
    {
        var player = Play(0);
        Assert.Equal(new Vector3(0, 0), player.transform.position);
        var theme = SpriteOf(GenericSingleton<Background>.Instance);
        Assert.NotEqual("theme0", theme);
        Assert.Equal("front" + theme.Substring(5), Live<QuadController>().GetComponent<MeshRenderer>().material.name);
        // Level numbers are shown from one: level 0 reads 1, with 2 as the next.
        Assert.Equal(("1", "2"), (UIGamePlay.Instance.txtCurLevel.text, UIGamePlay.Instance.txtNextLevel.text));

        player.transform.position = new Vector3(3, 1);
        // After 0.1 s at (3, 1) the first node plays nodeSwing and the second stays idle.
        Wait(0.1f);
        var node = Live<NodeController>(0);
        Assert.Equal("nodeSwing", node.GetComponent<Animator>().state);
        Assert.Equal("nodeIdle", Live<NodeController>(1).GetComponent<Animator>().state);
        Heard();
        // One frame of Fire1 down connects the player's body to that node's hinge joint and
        // enables the rope line.
        Tap();
        Assert.Equal(player.GetComponent<Rigidbody2D>(), node.GetComponent<HingeJoint2D>().connectedBody);
        Assert.True(player.GetComponent<LineRenderer>().enabled);
        Assert.Contains("[sound] swinging", Heard());
        Wait(0.1f);
        Assert.Equal("char0_hang", SpriteOf(player));
        Release();
        // 0.05 s is 3 frames, enough for the release to clear the joint.
        Wait(0.05f);
        Assert.Null(node.GetComponent<HingeJoint2D>().connectedBody);
        Assert.False(player.GetComponent<LineRenderer>().enabled);

        // Rising selects minGravity and falling maxGravity; the camera follows x to 13 within one
        // decimal, and pointCurrent matches the x reached.
        var body = player.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, 3);
        Wait(0.05f);
        Assert.Equal(Remote.minGravity, body.gravityScale);
        body.velocity = new Vector2(0, -3);
        player.transform.position = new Vector3(13, 1);
        Wait(0.5f);
        Assert.Equal(Remote.maxGravity, body.gravityScale);
        Assert.Equal(13f, Camera.main.transform.position.x, 1);
        Assert.Equal(13, Remote.pointCurrent);
        Assert.True(UIGamePlay.Instance.imgProgress.fillAmount > 0.3f);

        // A tap right after a move hooks the node nearest to where the player is now, and that one only.
        player.transform.position = new Vector3(21, 3);
        Tap();
        Assert.Null(Live<NodeController>(2).GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal(body, Live<NodeController>(3).GetComponent<HingeJoint2D>().connectedBody);
    }

    [Fact] // Job 6
    public void FallingIntoTheDestroyZone_Dies_ThenRespawnsAtTheStart()
    {
        var player = Play(0);
        player.transform.position = new Vector3(6, 1);
        Wait(0.1f);
        Heard();
        // The trigger runs at once, so the death sound, the printed ad call, the effect, the
        // hidden sprite, the camera shake, the pause and the points reset are all checked before
        // any frame.
        Host.Trigger(player.gameObject, Tagged("path_destroy"));
        string heard = Heard();
        Assert.Contains("[sound] die", heard);
        Assert.Contains("[sdk] showNativeAd(3)", heard);
        Assert.True(Shown(EFFECT_TYPE.FX_DEATH));
        Assert.Equal(0, player.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("camShake", Camera.main.GetComponent<Animator>().state);
        Assert.True(Remote.isPause);
        Assert.Equal(0, Remote.pointCurrent);

        // 0.8 s later the player is back at the origin, unpaused and visible again.
        Wait(0.8f);
        Assert.Equal(new Vector3(0, 0), player.transform.position);
        Assert.False(Remote.isPause);
        Assert.Equal(1, player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact] // Job 7
    public void CoinBox_IsTaken_WithTheTutorialOnlyTheFirstTime()
    {
        var player = Play(0);
        Heard();
        Host.Trigger(player.gameObject, Tagged("coin_box"));
        Assert.Null(Tagged("coin_box"));
        Assert.Equal(1, Treasure.collectedBox);
        Assert.True(Shown(EFFECT_TYPE.FX_COLLECTED));
        Assert.Contains("[sound] collected", Heard());
        Assert.True(UICollectedTut.Instance);
        // The first pick-up opens the collected tutorial; a release closes it and saves
        // isCollected in the tutorials JSON.
        Release();
        Wait(0.1f);
        Assert.False(UICollectedTut.Instance);
        Assert.Contains("\"isCollected\":true", PlayerPrefs.GetString("tutorials"));

        // collectedBox reaches 2 across levels, and the saved flag keeps the tutorial shut.
        player = Play(1);
        Host.Trigger(player.gameObject, Tagged("coin_box"));
        Assert.Equal(2, Treasure.collectedBox);
        Assert.False(UICollectedTut.Instance);
    }

    [Fact] // Job 8
    public void ReachingTheGoal_Wins_SlowsAndZooms_ThenOpensLevelComplete()
    {
        var player = Play(0);
        var bot = Live<StickBot>();
        player.transform.position = Tagged("path_finish").transform.position;
        // Timeline: at 0.1 s the win sprite, slow time, a frozen bot and the gameplay UI closed;
        // at 1.1 s the zoomed camera, the victory effect and a frozen player; at 2.1 s the
        // complete dialog opens, inside Finish's 2.5 s.
        Wait(0.1f);
        Assert.Equal("char0_win", SpriteOf(player));
        Assert.Equal(Remote.slowTime, Time.timeScale);
        Assert.Equal(RigidbodyType2D.Static, bot.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(UIGamePlay.Instance);
        Wait(1);
        Assert.Equal(Remote.cameraCompleteSize, Camera.main.orthographicSize);
        Assert.True(Shown(EFFECT_TYPE.FX_VICTORY));
        Assert.Equal(RigidbodyType2D.Static, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(UILevelComplete.Instance);
        Wait(1);
        Assert.True(UILevelComplete.Instance);
    }

    [Fact] // Job 9
    public void LevelComplete_FirstTime_PaysTheFullReward_UnlocksAndSaves_NextPlaysOn()
    {
        Finish(Play(0));
        // A first clear pays 100, saved at once, and unlocks level 1; no box was taken, so the
        // first box button is not interactable.
        Assert.Equal(100, Treasure.curCoin);
        Assert.Equal(100, PlayerPrefs.GetInt("curCoin", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked", 0));
        Assert.True(UILevelComplete.Instance.btnNext.gameObject.activeSelf);
        Assert.False(UILevelComplete.Instance.collectdBoxs[0].interactable);

        // Next replaces the level with Level2, shown as 2.
        UILevelComplete.Instance.NextLevel();
        Wait(0.2f);
        Assert.False(UILevelComplete.Instance);
        Assert.True(UIGamePlay.Instance);
        Assert.Equal("Level2(Clone)", Live<LevelController>().name);
        Assert.Equal("2", UIGamePlay.Instance.txtCurLevel.text);
    }

    [Fact] // Job 9: a replay pays half; the last level has no Next; Home removes the level
    public void LevelComplete_Replay_PaysHalf_LastLevelHasNoNext_BackToHomeCleansUp()
    {
        // Level 0 is below levelUnlocked 2, so it counts as a replay: 50 instead of 100, and
        // nothing more unlocks.
        Levels.levelUnlocked = 2;
        Finish(Play(0));
        Assert.Equal(50, Treasure.curCoin);
        Assert.Equal(2, Levels.levelUnlocked);
        UILevelComplete.Instance.BackToHome();
        Wait(0.1f);
        Assert.Equal(0, Count<LevelController>());
        Assert.Equal(GAME_MODE.NONE, Remote.mode);
        Assert.True(UIHome.Instance);

        // Level 2 equals levelUnlocked, so it pays the full 100 for 150 in all, yet unlocks
        // nothing and hides Next, as the last level.
        Finish(Play(2));
        Assert.Equal(150, Treasure.curCoin);
        Assert.Equal(2, Levels.levelUnlocked);
        Assert.False(UILevelComplete.Instance.btnNext.gameObject.activeSelf);
    }

    [Fact] // Job 9: boxes: a button per box, the open-box tutorial the first time collects box one
    public void LevelComplete_Boxes_OpenBoxTutorialCollectsTheFirst_ThenTheShopTutorial()
    {
        // isCollected is preset so picking up the box does not open the collected tutorial,
        // leaving the open-box tutorial to appear on the complete dialog.
        Tuts.tutorials.isCollected = true;
        var player = Play(0);
        Host.Trigger(player.gameObject, Tagged("coin_box"));
        Finish(player);
        var boxes = UILevelComplete.Instance.collectdBoxs;
        // One box taken gives one interactable button.
        Assert.Equal((true, false), (boxes[0].interactable, boxes[1].interactable));
        Assert.True(UIOpenBoxTut.Instance);
        Heard();

        Live<PointerCloseTut>().CloseTuttorial();
        Wait(0.1f);
        // The box reward is whatever came above the level's 100; InRange up to
        // maxCollectedBoxReward - 1 keeps the maximum itself out.
        int value = Treasure.curCoin - 100;
        Assert.InRange(value, Remote.minCollectedBoxReward, Remote.maxCollectedBoxReward - 1);
        Assert.Equal("+" + value, boxes[0].GetComponent<CollectedBox>().txtValue.text);
        Assert.False(boxes[0].interactable);
        Assert.Equal(0, Treasure.collectedBox);
        Assert.Contains("[sound] collected", Heard());
        Assert.Contains("\"isOpenBox\":true", PlayerPrefs.GetString("tutorials"));
        Wait(1);
        // One second after the box opens, the shop tutorial is shown and its flag is set.
        Assert.True(UICharacterShopTut.Instance);
        Assert.True(Tuts.tutorials.isOpenShop);

        UILevelComplete.Instance.RewardAgain();
        // RewardAgain adds the box value once more: with a value of 30, coins go from 130 to 160.
        Assert.Equal(100 + 2 * value, Treasure.curCoin);
        UILevelComplete.Instance.RewardX2Complete();
        Assert.False(UILevelComplete.Instance.btnX2.interactable);
    }

    [Fact] // Job 11
    public void Bot_SpawnsAtItsMother_HooksNodes_FlipsFace_DiesAndIsReborn()
    {
        var player = Play(0);
        var bot = Live<StickBot>();
        Assert.Equal(new Vector3(-2, 0), bot.transform.position);
        Assert.Null(bot.GetComponent<StickmanController>());
        Assert.NotNull(SpriteOf(bot));
        // The first node has two hinge joints; the bot's is the one at index 1.
        Assert.Equal(2, Live<NodeController>().gameObject.GetComponents<HingeJoint2D>().Length);

        // After a short think time and a contact with the start path, up to 600 frames, 10 s, are
        // allowed for the bot to reach joint 1.
        Remote.botThinkTime = 0.05f;
        bot.transform.position = new Vector3(3, 1);
        Host.Collide(bot.gameObject, Tagged("path_start"));
        var joint = Live<NodeController>().gameObject.GetComponents<HingeJoint2D>()[1];
        var body = bot.GetComponent<Rigidbody2D>();
        for (int i = 0; i < 600 && joint.connectedBody != body; i++) Host.Frame();
        Assert.Equal(body, joint.connectedBody);

        // Moving left flips the bot's x scale negative.
        body.velocity = new Vector2(-3, 0);
        Wait(0.05f);
        Assert.True(bot.transform.localScale.x < 0);

        // A bot's death disables its collider at once; 0.5 s later the collider is enabled again,
        // with the bot back at its mother.
        Host.Trigger(bot.gameObject, Tagged("path_destroy"));
        Assert.False(bot.GetComponent<Collider2D>().enabled);
        Assert.True(Shown(EFFECT_TYPE.FX_DEATH));
        Wait(0.5f);
        Assert.True(bot.GetComponent<Collider2D>().enabled);
        Assert.Equal(new Vector3(-2, 0), bot.transform.position);
    }

    [Fact] // Job 11: a bot hooks the nearest node at its first look; two bots on one node hold a joint each
    public void Bots_HookTheNearestNode_AndTwoOnOneNodeKeepTheirOwnJoints()
    {
        // The level is built without Play, and a second BotMother is added under the node
        // container before the wait; the test then expects a bot for each mother.
        Levels.CreateLevelArcade(0);
        var secondMother = new GameObject("botMother2");
        secondMother.transform.SetParent(Live<NodeContainer>().transform, false);
        secondMother.AddComponent<BotMother>();
        Wait(0.2f);
        var joints = Live<NodeController>(1).gameObject.GetComponents<HingeJoint2D>();
        // FindNode is private, so it is called through reflection with no arguments.
        var findNode = typeof(StickBot).GetMethod("FindNode", BindingFlags.NonPublic | BindingFlags.Instance);
        var (first, second) = (Live<StickBot>(0), Live<StickBot>(1));

        first.transform.position = new Vector3(9, 4);
        findNode.Invoke(first, null);
        Assert.Equal(first.GetComponent<Rigidbody2D>(), joints[1].connectedBody);

        second.transform.position = new Vector3(9, 4);
        findNode.Invoke(second, null);
        // From the same point the second bot leaves joint 1 to the first and takes joint 2,
        // recorded in its jointIndex.
        Assert.Equal(first.GetComponent<Rigidbody2D>(), joints[1].connectedBody);
        Assert.Equal((second.GetComponent<Rigidbody2D>(), 2), (joints[2].connectedBody, second.jointIndex));
    }

    [Fact] // Job 12: the spring, and the swing tutorial the first time in arcade
    public void Spring_PushesAndPlays_SwingTutorialOnlyTheFirstTime_ClosingUnpauses()
    {
        var player = Play(0);
        // isPause is set so that the unpause on closing the tutorial can be seen.
        Remote.isPause = true;
        var spring = Live<SpringController>();
        Heard();
        Host.Collide(spring.gameObject, player.gameObject);
        // The push sets the player's vertical velocity to powerPush, and the first arcade spring
        // contact opens the swing tutorial with time stopped.
        Assert.Equal(spring.powerPush, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal("springCollision", spring.GetComponent<Animator>().state);
        Assert.Contains("[sound] spring", Heard());
        Assert.True(UISwingTut.Instance);
        Assert.Equal(0, Time.timeScale);
        Release();
        Wait(0.1f);
        Assert.False(UISwingTut.Instance);
        Assert.False(Remote.isPause);
        Assert.True(Tuts.tutorials.isSwing);

        // A player below the spring is pushed down, and the tutorial does not return.
        player.transform.position = new Vector3(0, -5);
        Host.Collide(spring.gameObject, player.gameObject);
        Assert.Equal(-spring.powerPush, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.False(UISwingTut.Instance);
    }

    [Fact] // Job 12: radar, shuriken, bird and blade
    public void Obstacles_RadarBounces_ShurikenTravels_BirdFlapsAndTurns_BladePlays()
    {
        var player = Play(0);
        player.transform.position = new Vector3(12, 1);
        Host.Trigger(Live<RadarReflector>().gameObject, player.gameObject);
        Assert.Equal(new Vector2(0, 20).y, player.GetComponent<Rigidbody2D>().velocity.y);

        var line = Live<LineShuriken>();
        var bird = Live<AniBird>();
        float firstFlap = bird.GetComponent<Rigidbody2D>().velocity.y;
        // After 0.3 s, 18 frames, the bird's flap velocity is reversed, and the shuriken has
        // turned and moved below y 6 while the line's first point stays at (16, 6).
        Wait(0.3f);
        Assert.Equal(-firstFlap, bird.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(line.shuriken.transform.position.y < 6);
        Assert.Equal(new Vector3(16, 6), line.GetComponent<LineRenderer>().positions[0]);
        Assert.NotEqual(0, line.shuriken.transform.rotation.z);
        // Two more seconds turn the bird around; touching the player then plays its collision
        // state.
        Wait(2);
        Assert.True(bird.GetComponent<SpriteRenderer>().flipX);
        Host.Trigger(bird.gameObject, player.gameObject);
        Assert.Equal("collision", bird.GetComponent<Animator>().state);
        Assert.Equal("bladeSpin", Live<HybridBlade>().GetComponent<Animator>().state);

        Play(1);
        // Level 1's blade plays a state whose name begins with bladeSpin but is not bladeSpin
        // itself.
        Assert.StartsWith("bladeSpin", Live<HybridBlade>().GetComponent<Animator>().state);
        Assert.NotEqual("bladeSpin", Live<HybridBlade>().GetComponent<Animator>().state);
    }
}
