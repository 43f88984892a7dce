using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the start's scene anew, with its own PlayerPrefs file and random seed, and drives it
/// with the start's own taps, drags, keys and waits.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "arcadegame-test-" + Guid.NewGuid() + ".json");
    protected GameScene scene;

    protected SceneTest()
    {
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        System.Environment.SetEnvironmentVariable("UNITY_ADS_RESULT", null);
        UnityEngine.Random.InitState(1);
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        scene = GameScene.Build();
    }

    protected Environment env { get { return scene.environment; } }
    protected Character player { get { return env.PlayerChar; } }
    protected static PlayerData data { get { return Environment.playerData; } }

    /// <summary>A new start of the program on the same PlayerPrefs file.</summary>
    protected void Restart()
    {
        scene = GameScene.Build();
    }

    protected void Click(string button)
    {
        Assert.True(scene.Click(button), button + " is not on screen");
    }

    protected void Wait(float seconds)
    {
        scene.Wait(seconds);
    }

    /// <summary>Waits up to the time given until the condition holds.</summary>
    protected bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.1f)
            scene.Wait(0.1f);
        return condition();
    }

    /// <summary>Plays a round and walks the player into the ad tower until its panel opens.</summary>
    protected void WalkIntoTower()
    {
        Click("Play");
        player.Health = 100000;
        scene.Drag("VirtualJoystick", 170, 220);
        Assert.True(WaitUntil(() => env.AdvPanel.activeSelf, 4));
    }

    protected void GiveGold(int gold)
    {
        data.Gold = gold;
        env.SavePlayerData();
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static AudioClip LastSound()
    {
        return SoundManager.instance.GetComponent<AudioSource>().lastOneShot;
    }

    protected static AudioSource Music()
    {
        return BGMManager.instance.GetComponent<AudioSource>();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
