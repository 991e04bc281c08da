/*
 * Shared base for the game tests: each test gets its own temp file for saved preferences and a
 * captured console, then loads the scene. Dispose restores the console, unloads the host and fails
 * the test if any game message threw. Helpers wrap the host's frame loop, input and live-component
 * lookups. Tests cannot run in parallel because the host, the preferences and the console are
 * process-wide static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene with saved data of its own, hears what the game prints, and fails
// on any exception the game's messages threw.
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// A new Guid per test, so no test reads another's saved data.
    /// </summary>
    readonly string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected GameTest()
    {
        // Preferences and console are redirected before the scene loads, so whatever the load
        // reads or prints goes to this test's file and buffer.
        PlayerPrefs.UseFile(saved);
        Console.SetOut(output);
        Scene.Load();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Errors are copied first because Unload clears Host.Errors; the assertion comes last so
        // cleanup still runs when it fails.
        var errors = Host.Errors.ToList();
        Host.Unload();
        File.Delete(saved);
        Assert.Empty(errors);
    }

    protected static GameRemote Remote => GenericSingleton<GameRemote>.Instance;
    protected static TreasureManager Treasure => GenericSingleton<TreasureManager>.Instance;
    protected static LevelsManager Levels => GenericSingleton<LevelsManager>.Instance;
    protected static TutsManager Tuts => GenericSingleton<TutsManager>.Instance;
    protected static CharactersManager Characters => GenericSingleton<CharactersManager>.Instance;

    /// <summary>
    /// Runs Math.Round(seconds / FrameStep) frames: 0.1 s is 6 frames and 2.5 s is 150; timeScale
    /// changes each frame's deltaTime, not the frame count.
    /// </summary>
    protected static void Wait(float seconds) => Host.Run(seconds);
    protected static T Live<T>(int index = 0) where T : Component => (T)Host.Components(typeof(T))[index];
    protected static int Count<T>() => Host.Components(typeof(T)).Count;
    protected static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);
    protected static string SpriteOf(Component c) => c.GetComponent<SpriteRenderer>().sprite?.name;
    protected static bool Shown(EFFECT_TYPE type) => Host.Components(typeof(EffectController)).Any(e => e.name == type + "(Clone)");

    /// <summary>What was heard or printed since the last call.</summary>
    protected string Heard()
    {
        string heard = output.ToString();
        output.GetStringBuilder().Clear();
        return heard;
    }

    protected static void Tap()
    {
        Host.Press(360, 640);
        Host.Frame();
    }

    protected static void Release()
    {
        Host.Release(360, 640);
        Host.Frame();
    }

    protected static void Swipe(float fromX, float toX)
    {
        Host.Press(fromX, 640);
        Host.Frame();
        Host.Release(toX, 640);
        Host.Frame();
    }

    protected static StickmanController Play(int level)
    {
        Levels.levelSelecting = level;
        Levels.CreateLevelArcade(level);
        Wait(0.2f);
        return Live<StickmanController>();
    }

    protected static void Finish(StickmanController player)
    {
        player.transform.position = Tagged("path_finish").transform.position;
        Wait(2.5f);
    }
}
