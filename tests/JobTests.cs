using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, driven as the player drives it.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Job01_FirstLaunchBuildsTheProfileAndShowsTheReadyScreen()
    {
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { data.Lv, player.Hp, player.STR, player.DEX, data.LeftStat });
        Assert.Equal(new[] { 0 }, data.MyWeaponList);
        Assert.Equal("Basic Sword", player.NowWeapon.wName);
        Assert.True(env.InfoPanel.activeSelf);
        Assert.Equal("ready", Music().clip.name);
        Assert.True(Music().isPlaying);
        Assert.Equal("SLIME LAND", env.GameTitle.text);
        Assert.Equal("BEST SCORE\n0", env.MaxScoreView.text);
        Assert.Equal("HP 21", env.MaxHpView.text);
        Assert.Equal("Lv.1", env.LevelView.text);
        Assert.Equal("POINT 1", env.LeftStatView.text);
        Assert.Equal(0f, env.ExpView.fillAmount);

        Restart();
        Assert.False(env.InfoPanel.activeSelf);
    }

    [Fact]
    public void Job02_StatPointRaisesTheStatAndHidesTheButtons()
    {
        Click("StrUp");
        Assert.Equal(2, player.STR);
        Assert.Equal(0, data.LeftStat);
        Assert.Equal(10 + 2, player.Power);
        Assert.False(env.StrUpButton.activeSelf);
        Assert.False(scene.Click("HpUp"));
        Assert.Contains("<STR>2</STR>", PlayerPrefs.GetString("player data"));
    }

    [Fact]
    public void Job03_ProgressSurvivesARestartUntilReset()
    {
        Click("DexUp");
        Restart();
        Assert.Equal(2, player.DEX);
        Assert.Equal(0, data.LeftStat);
        Assert.False(env.InfoPanel.activeSelf);

        Click("Credit");
        Click("ResetData");
        Restart();
        Assert.Equal(1, player.DEX);
        Assert.True(env.InfoPanel.activeSelf);
    }

    [Fact]
    public void Job04_PlayStartsARoundWithWavesItemsAndStages()
    {
        Click("InfoClose");
        Click("Play");
        Assert.True(env.PlayPanel.activeSelf);
        Assert.False(env.ReadyPanel.activeSelf);
        Assert.Equal("ingame", Music().clip.name);
        Assert.Equal(new Color(0.64f, 0.854f, 1f).ToString(), env.mainCamera.GetComponent<Camera>().backgroundColor.ToString());
        Assert.Equal("Stage 1", env.StageLevelView.text);
        Assert.Equal("21", env.HpView.text);
        int wave = GameObject.FindGameObjectsWithTag("Enemy").Length;
        Assert.InRange(wave, 1, 3);

        player.Health = 100000;
        Wait(11.1f);
        Assert.Equal("Stage 2", env.StageLevelView.text);
        Assert.True(GameObject.FindGameObjectsWithTag("Enemy").Length > wave);
        Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
    }

    [Fact]
    public void Job05_JoystickMovesAndTurnsThePlayerAndTheCameraFollows()
    {
        Click("Play");
        Vector3 offset = env.mainCamera.transform.position - env.Player.transform.position;
        Assert.True(scene.Drag("VirtualJoystick", 300, 150));
        Wait(1);
        Vector3 position = env.Player.transform.position;
        Assert.InRange(position.x, 5.5f, 6.5f);
        Assert.InRange((env.Player.transform.rotation * Vector3.forward).x, 0.99f, 1.01f);
        Assert.Equal((position + offset).ToString(), env.mainCamera.transform.position.ToString());

        Assert.True(scene.Release("VirtualJoystick"));
        Wait(1);
        Assert.Equal(position.ToString(), env.Player.transform.position.ToString());
    }

    [Fact]
    public void Job06_SlimesAreCutDownForScoreAndExp()
    {
        Click("Play");
        player.Health = 100000;
        Assert.True(WaitUntil(() => env.GameScore > 0, 30));
        Assert.Equal(env.GameScore, env.GameExp);
        Assert.True(player.AttackRange.GetComponent<Attack>().Slash.isPlaying);
    }

    [Fact]
    public void Job07_BossRisesChasesFiresMissilesAndDropsGold()
    {
        env.BossWaveCountDown = -1;
        Click("Play");
        player.Health = 100000;
        Wait(0.1f);
        BossEnemy boss = Object.FindObjectOfType<BossEnemy>();
        Assert.Equal(20, boss.STR);
        bool fired = false;
        Assert.True(WaitUntil(() => (fired |= GameObject.FindGameObjectsWithTag("Missle").Length > 0) && boss == null, 60));
        Assert.True(fired);
        Assert.NotEmpty(Object.FindObjectsOfType<Gold>());
    }

    [Fact]
    public void Job08_AHitHurtsFlashesAndShakesAndTheDeadZoneKills()
    {
        Click("Play");
        int health = player.Health;
        Assert.True(WaitUntil(() => player.Health < health, 20));
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        Assert.True(env.mainCamera.shake > 0);
        Assert.Equal(new Color(1, 0, 0, 0.2f).ToString(), player.material.color.ToString());
        Assert.Equal(50f / 255, env.PlayPanel.GetComponent<Image>().color.a, 3);

        player.Health = 5000;
        Wait(4.1f);
        scene.Drag("VirtualJoystick", 100, 250);
        Assert.True(WaitUntil(() => player.Health == 0, 5));
        Assert.InRange(env.Player.transform.position.z, 19f, 21f);
        Assert.True(player.Ghost.activeSelf);
    }
}
