/*
 * Checks the game's rules by running the real scene. Each test drives the player, env and data
 * objects inherited from SceneTest through Click, Wait, Restart and scene input, then asserts on
 * the numbers and state that result. Values meant to survive a relaunch are written with
 * env.SavePlayerData before Restart, because the relaunched scene reads them back from the saved
 * profile. Random rules are checked as counts that must land in a range over many trials.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: levels, stats, crits, heals, weapons, saves, the shop, spawns, deaths, ads.
/// </summary>
public class RulesTests : SceneTest
{
    /// <summary>
    /// The level is saved before Restart so that values worked out at load time, such as EXPleft,
    /// are rebuilt from the new level.
    /// </summary>
    void Relaunch(int lv)
    {
        data.Lv = lv;
        env.SavePlayerData();
        Restart();
    }

    [Fact]
    public void ExpTableGivesOneLevelPerCallAndStopsAt25()
    {
        // At level 0 the next level needs 4 EXP. The GetExp(100) below raises only one level (to
        // 2) and keeps the surplus as 99 stored EXP, so one call never climbs more than one level.
        Assert.Equal(4, player.EXPleft);
        player.GetExp(3);
        Assert.Equal(1, data.Lv);
        player.GetExp(100);
        Assert.Equal(new[] { 2, 99, 4, 8 }, new[] { data.Lv, data.EXP, data.LeftStat, player.EXPleft });

        Relaunch(4);
        Assert.Equal(32, player.EXPleft);
        // Stored EXP is cleared so that each GetExp below counts from zero. Levels 4 and 5 both
        // need 32, so after the first call the requirement still reads 32, and level 6 needs 64.
        data.EXP = 0;
        player.GetExp(32);
        Assert.Equal(32, player.EXPleft);
        player.GetExp(32);
        Assert.Equal(new[] { 6, 64 }, new[] { data.Lv, player.EXPleft });

        // Level 25 is the cap: 100000 EXP neither raises the level nor is stored.
        Relaunch(25);
        data.EXP = 0;
        player.GetExp(100000);
        Assert.Equal(new[] { 25, 0 }, new[] { data.Lv, data.EXP });
    }

    [Fact]
    public void MaxHealthAndPowerFollowLevelStatsAndWeapon()
    {
        // With these arguments MaxHealth is 47 and Power is 35, and Health is filled to the new
        // maximum. Changing the first two arguments to 12 and 1 lifts Power to 130.
        player.CalCharInfo(3, 2, 5, 1);
        Assert.Equal(new[] { 47, 47, 35 }, new[] { player.MaxHealth, player.Health, player.Power });
        player.CalCharInfo(12, 1, 5, 1);
        Assert.Equal(130, player.Power);
        // Weapon 12 adds its bonuses on top of the base values 21 health and 10 power: 120 health
        // and 9 power.
        player.RefreshWeapon(12);
        player.CalCharInfo(1, 1, 1, 1);
        Assert.Equal(new[] { 21 + 120, 10 + 9 }, new[] { player.MaxHealth, player.Power });
    }

    [Fact]
    public void CritChanceGrowsWithDexAndVanishForcesACrit()
    {
        // A fixed seed keeps the counts repeatable. About 10–14% of 5000 rolls crit at the
        // starting DEX and about 19–23% at DEX 50.
        UnityEngine.Random.InitState(7);
        Assert.InRange(Enumerable.Range(0, 5000).Count(i => player.PlayerPower().critical), 500, 700);
        player.DEX = 50;
        Assert.InRange(Enumerable.Range(0, 5000).Count(i => player.PlayerPower().critical), 950, 1150);

        player.DEX = 1;
        // Hide puts the player in vanish and turns off the damage collider. The next PlayerPower
        // call is always a crit worth 2.7–3.3 times Power, ends vanish and turns the collider back
        // on.
        player.SendMessage("GetItem", "Hide");
        Assert.Equal(CharacterState.vanish, player.cState);
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        DamageInfo hit = player.PlayerPower();
        Assert.True(hit.critical);
        Assert.InRange(hit.amount, (int)(player.Power * 2.7f), (int)(player.Power * 3.3f));
        Assert.Equal(CharacterState.idle, player.cState);
        Assert.True(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        // Invincibility after a hit still applies once vanish has ended: the collider is off 3.5 s
        // after GetHit.
        Wait(2);
        player.GetHit(1);
        Wait(3.5f);
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ACritOnASlimeShowsAnOrangeNumber()
    {
        Click("Play");
        player.SendMessage("GetItem", "Hide");
        // The slime is placed at the attack range so it is struck while Hide forces a crit. That
        // crit must show an orange damage number and shake the camera.
        Object.Instantiate(env.Enemy, player.AttackRange.transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
        Assert.True(WaitUntil(() => Object.FindObjectsOfType<DamageLog>().Length > 0, 1));
        Assert.Equal(new Color(1.0f, 0.43f, 0.007f).ToString(), Object.FindObjectOfType<DamageLog>().GetComponent<TextMesh>().color.ToString());
        Assert.True(env.mainCamera.shake > 0);
    }

    [Fact]
    public void AHitKnocksASlimeBackAndAKillDropsGoldOneTimeInThree()
    {
        Click("Play");
        BoxCollider sword = player.AttackRange.GetComponent<BoxCollider>();
        Enemy slime = Object.Instantiate(env.Enemy, new Vector3(0, 0.3f, 8), Quaternion.identity).GetComponent<Enemy>();
        Wait(0.1f);
        // Hp is raised so the hit knocks the slime back rather than killing it.
        slime.Hp = 1000;
        float distance = Vector3.Distance(slime.transform.position, env.Player.transform.position);
        // The trigger is sent straight to the slime with the sword collider, so a hit is simulated
        // without any movement. Within 0.2 s the slime must be more than 2 units further from the
        // player.
        slime.SendMessage("OnTriggerEnter", sword);
        Wait(0.2f);
        Assert.True(Vector3.Distance(slime.transform.position, env.Player.transform.position) > distance + 2);
        Assert.Equal("SlimeDamaged", slime.GetComponent<Animator>().playing);

        // Sixty one-hit kills at a distant spot each add 1 to GameScore. At a one-in-three drop
        // rate about 20 gold pieces are expected, so 12 to 28 is accepted.
        for (int i = 0; i < 60; i++)
        {
            slime = Object.Instantiate(env.Enemy, new Vector3(40, -3, 40), Quaternion.identity).GetComponent<Enemy>();
            slime.Hp = 1;
            slime.SendMessage("OnTriggerEnter", sword);
        }
        Wait(0.1f);
        Assert.Equal(60, env.GameScore);
        Assert.InRange(Object.FindObjectsOfType<Gold>().Length, 12, 28);
    }

    [Fact]
    public void HealTicksAFifthEveryFiftyTwoStepsUpToMaxHealth()
    {
        // The drink heals over time from 1 health: 3 after about a second and 11 after about six.
        player.Health = 1;
        player.SendMessage("GetItem", "Hpdrink");
        Assert.Equal("getHeal", LastSound().name);
        Wait(1.1f);
        Assert.Equal(3, player.Health);
        Wait(5);
        Assert.Equal(11, player.Health);

        // An 80-point heal started 3 below the maximum stops exactly at MaxHealth.
        player.Health = player.MaxHealth - 3;
        player.GetHeal(80);
        Wait(2.2f);
        Assert.Equal(player.MaxHealth, player.Health);
    }

    [Fact]
    public void TheHealingSwordHealsEighty()
    {
        // Weapon 1 is saved and the scene relaunched so the round starts with it equipped. The
        // damage collider is turned off so slimes cannot change Health during the wait.
        player.RefreshWeapon(1);
        env.SavePlayerData();
        Restart();
        Click("Play");
        player.DamagedRange.SetActive(false);
        player.Health = 11;
        // No healing has happened by 26 s, and by 33 s Health has risen by exactly 80, from 11 to
        // 91.
        Wait(26);
        Assert.Equal(11, player.Health);
        Wait(7);
        Assert.Equal(91, player.Health);
    }

    [Fact]
    public void WeaponTableSetsPricesBonusesAndSkills()
    {
        // Weapon ids 0 to 14 carry either a gold price or an ad count. Ids 3, 7, 11, 12 and 13
        // cost no gold and are unlocked by 2 to 5 ads.
        int[] prices = Enumerable.Range(0, 15).Select(id => new Weapon(id).Price).ToArray();
        int[] ads = Enumerable.Range(0, 15).Select(id => new Weapon(id).AdvertisementPrice).ToArray();
        Assert.Equal(new[] { 0, 800, 100, 0, 200, 1500, 2000, 0, 2200, 3000, 50, 0, 0, 0, 1100 }, prices);
        Assert.Equal(new[] { 0, 0, 0, 2, 0, 0, 0, 5, 0, 0, 0, 3, 4, 5, 0 }, ads);
        // The ToString text lists bonus lines and then the skill name, and it is empty for weapon
        // 0. The delayConst values are 80 for weapon 5 and 140 for weapon 6.
        Assert.Equal("MAX HP + 100\nSTR + 2\nDEX + 5\nEnergy_Ball\n", new Weapon(5).ToString());
        Assert.Equal(string.Empty, new Weapon(0).ToString());
        Assert.Equal(new[] { 80, 140 }, new[] { (int)new Weapon(5).delayConst, (int)new Weapon(6).delayConst });
    }

    [Fact]
    public void ASavedProfileLoadsBackWhole()
    {
        // Every field set here must come back after a save and relaunch. The owned list keeps 0
        // first and then the added weapon 4.
        data.Gold = 321;
        data.MaxScore = 9;
        data.AdvertisementCount[7] = 2;
        data.SoundOn = false;
        env.MyOwnWeaponList.Add(new Weapon(4));
        player.RefreshWeapon(4);
        env.SavePlayerData();
        Restart();
        Assert.Equal(new[] { 321, 9, 2, 4 }, new[] { data.Gold, data.MaxScore, data.AdvertisementCount[7], player.NowWeapon.ID });
        Assert.Equal(new[] { 0, 4 }, data.MyWeaponList);
        Assert.False(data.SoundOn);
    }

    [Fact]
    public void BuyingNeedsTheGoldAndAnAdWeaponComesOnlyOnTheAdThatReachesItsPrice()
    {
        // The item selected by this drag is not bought with 99 gold: the owned list and the gold
        // stay unchanged.
        GiveGold(99);
        Click("Shop");
        scene.Drag("Scroller", 100, 600);
        scene.Release("Scroller");
        env.BuyItem();
        Assert.Equal(new[] { 0 }, data.MyWeaponList);
        Assert.Equal(99, data.Gold);

        // This drag selects weapon 3, which the table prices at 2 ads. One ad does not grant it,
        // and after three ads it appears in the list once.
        scene.Drag("Scroller", 200, 600);
        scene.Release("Scroller");
        env.WeaponAdSuccess();
        Assert.Equal(new[] { 0 }, data.MyWeaponList);
        env.WeaponAdSuccess();
        env.WeaponAdSuccess();
        Assert.Equal(new[] { 0, 3 }, data.MyWeaponList);
    }

    [Fact]
    public void SlimesRingThePlayerAt14AndTheBossComesOnThe8thWaveAt13()
    {
        // Health is set very high so the player lives through the wait for the boss. Flat ignores
        // height, so every slime must be 14 units from the origin on the ground plane.
        Click("Play");
        player.Health = 100000;
        foreach (Enemy slime in Object.FindObjectsOfType<Enemy>())
            Assert.Equal(14f, Flat(slime.transform.position), 2);
        // The boss is absent at 34.9 s and arrives within the next second, 13 units out.
        // BossWaveCountDown then reads 3.
        Wait(34.9f);
        Assert.Empty(Object.FindObjectsOfType<BossEnemy>());
        Assert.True(WaitUntil(() => Object.FindObjectsOfType<BossEnemy>().Length > 0, 1));
        BossEnemy boss = Object.FindObjectOfType<BossEnemy>();
        Assert.Equal(13f, Flat(boss.transform.position), 2);
        Assert.Equal(3, env.BossWaveCountDown);
    }

    /// <summary>
    /// Horizontal distance from the world origin, with the y component dropped.
    /// </summary>
    static float Flat(Vector3 p)
    {
        return new Vector3(p.x, 0, p.z).magnitude;
    }

    [Fact]
    public void SlimeStatsAndColourFollowTheStage()
    {
        Click("Play");
        // Stage 6 slimes have STR 72, Hp 150 and speed 4.7, and are coloured light blue. The
        // private slimeMat field is read by reflection to check the colour.
        env.StageLevel = 6;
        Enemy slime = Object.Instantiate(env.Enemy, new Vector3(30, -3, 30), Quaternion.identity).GetComponent<Enemy>();
        Assert.Equal(new[] { 72, 150 }, new[] { slime.STR, slime.Hp });
        Assert.Equal(2.3f + 2.4f, slime.speed, 3);
        Material mat = (Material)typeof(Enemy).GetField("slimeMat", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(slime);
        Assert.Equal(new Color(0.3f, 0.6f, 1f).ToString(), mat.color.ToString());
    }

    [Fact]
    public void AHitMakesThePlayerInvincibleForFourSeconds()
    {
        // A hit leaves the damage collider off for between 3.9 and 4.1 seconds.
        player.GetHit(1);
        Wait(3.9f);
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        Wait(0.2f);
        Assert.True(player.DamagedRange.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void EachRoundOffersItsOwnContinue()
    {
        // The 3.1 s waits let the death sequence reach its end panel. Giving up in the first round
        // must not stop the second round from offering BeforEndPanel.
        Click("Play");
        player.GetHit(10000);
        Wait(3.1f);
        Click("GiveUp");
        Click("Home");
        Click("Play");
        player.GetHit(10000);
        Wait(3.1f);
        Assert.True(env.BeforEndPanel.activeSelf);
    }

    [Fact]
    public void ReverseInvertsTheJoystickForFourSeconds()
    {
        Click("Play");
        player.Health = 100000;
        // While Reverse is active the dizzy effect shows and the drag moves the player toward
        // negative x. About four seconds later the same drag moves it toward positive x again.
        player.SendMessage("GetItem", "Reverse");
        Assert.True(player.DizzyEffect.activeSelf);
        scene.Drag("VirtualJoystick", 200, 150);
        Wait(1);
        Assert.True(env.Player.transform.position.x < -5);
        Wait(3.1f);
        float x = env.Player.transform.position.x;
        Wait(0.5f);
        Assert.True(env.Player.transform.position.x > x);
        Assert.False(player.DizzyEffect.activeSelf);
    }

    [Fact]
    public void TheSpiderWebSlowsSlimesThatTouchIt()
    {
        Click("Play");
        // The web is dropped at the player, and a slime spawned close by touches it, so its speed
        // drops to 30% of 2.7.
        player.SendMessage("GetItem", "Spiderweb");
        Enemy slime = Object.Instantiate(env.Enemy, new Vector3(1, 0.3f, 1), Quaternion.identity).GetComponent<Enemy>();
        Wait(0.1f);
        Assert.Equal(2.7f * 0.3f, slime.speed, 3);
    }

    [Fact]
    public void TheTowerStaysOffAfterAPetUntilTheNextRound()
    {
        // After a pet visit the tower collider stays off, even through the ad panel coming back
        // and an ad being watched. It is on again after escape.
        WalkIntoTower();
        scene.Release("VirtualJoystick");
        Click("CloseAd");
        Assert.Equal(GameState.Play, env.State);
        Wait(4.9f);
        Assert.False(env.towerTr.GetComponent<BoxCollider>().enabled);
        Assert.True(WaitUntil(() => env.AdvPanel.activeSelf, 4.5f));
        Click("WatchAd");
        Wait(6);
        Assert.False(env.towerTr.GetComponent<BoxCollider>().enabled);
        scene.Key("escape");
        Wait(0.1f);
        Assert.True(env.towerTr.GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData("Skipped")]
    [InlineData("Failed")]
    public void AnAdThatDoesNotFinishGrantsNothing(string result)
    {
        // The environment variable sets the ad outcome. A skipped or failed ad must not resume
        // play, add the 10 round gold, or show GoldParty.
        System.Environment.SetEnvironmentVariable("UNITY_ADS_RESULT", result);
        Click("Play");
        env.GameGold = 10;
        player.GetHit(10000);
        Wait(3.1f);
        Click("Continue");
        Assert.NotEqual(GameState.Play, env.State);
        Click("GiveUp");
        Click("GoldAd");
        Assert.Equal(10, data.Gold);
        Assert.False(env.GoldParty.activeSelf);
    }

    [Fact]
    public void AnInterstitialComesEveryFourthEndUnlessAdsAreRemoved()
    {
        // Printed captures the log text. Eight rounds ended with escape and Home must show exactly
        // two interstitials, one every fourth end.
        string shown = Printed(() =>
        {
            for (int i = 0; i < 8; i++)
            {
                Click("Play");
                scene.Key("escape");
                Click("Home");
            }
        });
        Assert.Equal(2, Regex.Matches(shown, @"\[Ads\] video shown").Count);

        // With AdsRemoved set, four more round ends must show none.
        data.AdsRemoved = true;
        shown = Printed(() => { Click("Play"); scene.Key("escape"); Click("Home"); Click("Play"); scene.Key("escape"); Click("Home"); Click("Play"); scene.Key("escape"); Click("Home"); Click("Play"); scene.Key("escape"); });
        Assert.DoesNotContain("[Ads] video shown", shown);
    }

    [Fact]
    public void TheTitleFollowsTheSystemLanguage()
    {
        // The culture is restored in the finally block so that later tests run with the original
        // language. The three languages must give three different titles, none of them empty.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            var titles = new HashSet<string>();
            foreach (string language in new[] { "ko-KR", "ja-JP", "fr-FR" })
            {
                CultureInfo.CurrentCulture = new CultureInfo(language);
                Restart();
                Assert.NotEmpty(env.GameTitle.text);
                titles.Add(env.GameTitle.text);
            }
            Assert.Equal(3, titles.Count);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
