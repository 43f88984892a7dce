/*
 * Drives the game through the scene fixture as a player would, one test per job: buttons are
 * pressed by name with Click or scene.Click, the joystick and shop scroller are dragged and
 * released, and game time moves on through Wait, WaitUntil and Restart. Every test relies on the
 * first-launch profile Job01 checks (level 1, one stat point, only weapon 0), since counts such as
 * LeftStat 0 after one click follow from it. Colours and vectors are compared through ToString, so
 * they match at the printed precision: one decimal for vectors, three for colours.
 */
using System.Linq;
using System.Text.RegularExpressions;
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
        // Five starting values are compared as one array, so a failure shows them all.
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { data.Lv, player.Hp, player.STR, player.DEX, data.LeftStat });
        Assert.Equal(new[] { 0 }, data.MyWeaponList);
        Assert.Equal("Basic Sword", player.NowWeapon.wName);
        Assert.True(env.InfoPanel.activeSelf);
        Assert.Equal("ready", Music().clip.name);
        Assert.True(Music().isPlaying);
        Assert.NotEmpty(env.GameTitle.text);
        Assert.Equal("BEST SCORE\n0", env.MaxScoreView.text);
        Assert.Equal("HP 21", env.MaxHpView.text);
        Assert.Equal("Lv.1", env.LevelView.text);
        Assert.Equal("POINT 1", env.LeftStatView.text);
        Assert.Equal(0f, env.ExpView.fillAmount);

        // A second launch of the same profile must not show the first-launch info panel again.
        Restart();
        Assert.False(env.InfoPanel.activeSelf);
    }

    [Fact]
    public void Job02_StatPointRaisesTheStatAndHidesTheButtons()
    {
        Click("StrUp");
        Assert.Equal(2, player.STR);
        Assert.Equal(0, data.LeftStat);
        // Power reads as 10 plus STR, so STR 2 gives 12.
        Assert.Equal(10 + 2, player.Power);
        Assert.False(env.StrUpButton.activeSelf);
        Assert.False(scene.Click("HpUp"));
        // The raise is saved at once, before any restart, under the PlayerPrefs key "player data".
        Assert.Contains("<STR>2</STR>", PlayerPrefs.GetString("player data"));
    }

    [Fact]
    public void Job03_ProgressSurvivesARestartUntilReset()
    {
        Click("DexUp");
        // Restart relaunches on the saved profile: the DEX point survives and the info panel stays
        // closed.
        Restart();
        Assert.Equal(2, player.DEX);
        Assert.Equal(0, data.LeftStat);
        Assert.False(env.InfoPanel.activeSelf);

        Click("Credit");
        Click("ResetData");
        // After ResetData the next launch is a first launch again.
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

        // Huge health keeps the player alive through the 11.1 s wait, which must cross into stage
        // 2.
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
        // Taken before moving, so the follow check can add it to the new position.
        Vector3 offset = env.mainCamera.transform.position - env.Player.transform.position;
        Assert.True(scene.Drag("VirtualJoystick", 300, 150));
        Wait(1);
        Vector3 position = env.Player.transform.position;
        // One second of this drag moves the player about 6 units along x and turns it to face +x.
        Assert.InRange(position.x, 5.5f, 6.5f);
        Assert.InRange((env.Player.transform.rotation * Vector3.forward).x, 0.99f, 1.01f);
        Assert.Equal((position + offset).ToString(), env.mainCamera.transform.position.ToString());

        // Releasing stops the player: another second leaves the position as it was.
        Assert.True(scene.Release("VirtualJoystick"));
        Wait(1);
        Assert.Equal(position.ToString(), env.Player.transform.position.ToString());
    }

    [Fact]
    public void Job06_SlimesAreCutDownForScoreAndExp()
    {
        Click("Play");
        player.Health = 100000;
        // Each kill must add the same amount to score and exp, so the two stay equal.
        Assert.True(WaitUntil(() => env.GameScore > 0, 30));
        Assert.Equal(env.GameScore, env.GameExp);
        Assert.True(player.AttackRange.GetComponent<Attack>().Slash.isPlaying);
    }

    [Fact]
    public void Job07_BossRisesChasesFiresMissilesAndDropsGold()
    {
        // Set below zero before Play, after which the round holds a BossEnemy within 0.1 s.
        env.BossWaveCountDown = -1;
        Click("Play");
        player.Health = 100000;
        Wait(0.1f);
        BossEnemy boss = Object.FindObjectOfType<BossEnemy>();
        Assert.Equal(20, boss.STR);
        bool fired = false;
        // fired is OR-ed inside the predicate, so a missile seen in any frame counts even if none
        // is left at the end; boss == null turns true once the boss is destroyed.
        Assert.True(WaitUntil(() => (fired |= scene.Show().Contains("\nmissile (")) && boss == null, 60));
        Assert.True(fired);
        Assert.NotEmpty(Object.FindObjectsOfType<Gold>());
    }

    [Fact]
    public void Job08_AHitHurtsFlashesAndShakesAndTheDeadZoneKills()
    {
        Click("Play");
        int health = player.Health;
        Assert.True(WaitUntil(() => player.Health < health, 20));
        // Right after a hit the hurt box is off, leaving the player briefly invincible.
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        // Calls PlayerPower until a result has critical set; no game time passes in the loop, so
        // the hurt box is still off after it.
        while (!player.PlayerPower().critical) { }
        Assert.False(player.DamagedRange.GetComponent<BoxCollider>().enabled);
        // A hit also shakes the camera, tints the player red at alpha 0.2, prints the damage
        // number in red and sets the play panel's alpha to 50/255.
        Assert.True(env.mainCamera.shake > 0);
        Assert.Equal(new Color(1, 0, 0, 0.2f).ToString(), player.material.color.ToString());
        string shown = scene.Show();
        Assert.Contains("effects: hit flash", shown);
        Assert.Matches("number [0-9]+ " + Regex.Escape(Color.red.ToString()), shown);
        Assert.Equal(50f / 255, env.PlayPanel.GetComponent<Image>().color.a, 3);

        // Enough health that slime hits cannot kill; the hurt box must come back on within 4.1 s.
        player.Health = 5000;
        Assert.True(WaitUntil(() => player.DamagedRange.GetComponent<BoxCollider>().enabled, 4.1f));
        // Close to the zone, so no slime hit on the way leaves the player invincible in it.
        env.Player.transform.position = new Vector3(0, 0, 17);
        // The drag walks the player along +z into the dead zone, which must kill at any health
        // within 5 s, near z 20.
        scene.Drag("VirtualJoystick", 100, 250);
        Assert.True(WaitUntil(() => player.Health == 0, 5));
        Assert.InRange(env.Player.transform.position.z, 19f, 21f);
        Assert.True(player.Ghost.activeSelf);
        Wait(0.5f);
        // Half a second after death the material has the ghost colour.
        Assert.Equal(new Color(0, 0.4f, 1, 0.7f).ToString(), player.material.color.ToString());
    }

    [Fact]
    public void Job09_PickupsGiveGoldItemsAndHeal()
    {
        Click("Play");
        player.Health = 5000;
        // Gold dropped on the player is collected within 0.1 s, for 10.
        Object.Instantiate(env.Enemy.GetComponent<Enemy>().Gold, env.Player.transform.position, Quaternion.identity);
        Wait(0.1f);
        Assert.Equal(10, env.GameGold);

        Object.Instantiate(env.randomItem, env.Player.transform.position, Quaternion.identity);
        Wait(0.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));
        Assert.True(player.cState == CharacterState.vanish || player.DizzyEffect.activeSelf || Object.FindObjectsOfType<SpiderWeb>().Length > 0 || player._healEffect.isPlaying);

        // Found before walking to it, so its turning null proves it was picked up and destroyed.
        Hpdrink drink = Object.FindObjectOfType<Hpdrink>();
        scene.Drag("VirtualJoystick", 20, 210);
        Assert.True(WaitUntil(() => drink == null, 3));
        Assert.Matches("effects: .*heal", scene.Show());
    }

    [Fact]
    public void Job10_TheEquippedWeaponFiresItsSkill()
    {
        GiveGold(2000);
        Click("Shop");
        scene.Drag("Scroller", -300, 600);
        scene.Release("Scroller");
        Click("Buy");
        Click("Select");
        Assert.Equal("Espado", player.NowWeapon.wName);
        Click("ShopClose");
        Click("Play");
        player.Health = 5000;
        Wait(2);
        // Two seconds in, the gauge is partly full; the WindAttack skill fires within 3 s more.
        Assert.InRange(player.SkillGaugeImage.fillAmount, 0.2f, 0.6f);
        Assert.Contains("skill bar: 0.", scene.Show());
        Assert.True(WaitUntil(() => scene.Show().Contains("\nskill WindAttack ("), 3));

        Enemy slime = Object.Instantiate(env.Enemy, new Vector3(20, 0.3f, 20), Quaternion.identity).GetComponent<Enemy>();
        // The new slime gets 0.1 s to start before its Hp is read.
        Wait(0.1f);
        int hp = slime.Hp;
        Object.Instantiate(env.WeaponList[6].GetComponent<WeaponObject>().thisSkill, slime.transform.position, Quaternion.identity);
        Wait(0.1f);
        Assert.True(slime.Hp < hp);
    }

    [Fact]
    public void Job11_DeathOffersOneContinueThatKeepsScoreAndGold()
    {
        Click("Play");
        // Health 1 makes the first hit fatal.
        player.Health = 1;
        Assert.True(WaitUntil(() => player.Health == 0, 20));
        Assert.True(player.Ghost.activeSelf);
        Wait(0.1f);
        Assert.False(env.Joystick.activeSelf);
        // Set during the wait before the continue panel; both must come through the continue
        // unchanged.
        env.GameScore = 5;
        env.GameGold = 7;
        Wait(3);
        Assert.True(env.BeforEndPanel.activeSelf);
        Assert.Equal("gameOver", LastSound().name);

        Click("Continue");
        Assert.Equal(GameState.Play, env.State);
        Assert.Equal(new[] { 5, 7 }, new[] { env.GameScore, env.GameGold });
        Assert.False(player.Ghost.activeSelf);

        // The second death leads to the end panel instead: only one continue is offered.
        scene.Drag("VirtualJoystick", 100, 250);
        Assert.True(WaitUntil(() => player.Health == 0, 8));
        Wait(3.1f);
        Assert.False(env.BeforEndPanel.activeSelf);
        Assert.True(env.EndPanel.activeSelf);
    }

    [Fact]
    public void Job12_TheEndScreenPaysGoldAndExpAndTheAdMultipliesTheGold()
    {
        Click("Play");
        env.GameScore = 3;
        env.GameGold = 5;
        env.GameExp = 4;
        // Escape ends the round: score 3 is the new best, the 5 gold is paid at once, and 4 exp
        // lift level 1 to 2 with 4 points left.
        scene.Key("escape");
        Assert.True(env.EndPanel.activeSelf);
        Assert.Equal("SCORE 3", env.EndScoreView.text);
        Assert.Equal("BEST 3", env.EndMaxScoreView.text);
        Assert.Equal(5, data.Gold);
        // The multiplier label is read after its first character.
        int multiplier = int.Parse(env.RewardMutiplyView.text.Substring(1));
        Assert.Equal("+ " + 5 * multiplier, env.EndGoldView.text);
        Assert.Equal(new[] { 2, 4 }, new[] { data.Lv, data.LeftStat });

        // The ad pays the multiplied gold on top, works only once and is kept across a restart.
        Click("GoldAd");
        Assert.Equal(5 + 5 * multiplier, data.Gold);
        Assert.Contains("gold party: 30 coins", scene.Show());
        Assert.False(scene.Click("GoldAd"));
        Click("Home");
        Assert.True(env.ReadyPanel.activeSelf);
        Restart();
        Assert.Equal(5 + 5 * multiplier, data.Gold);
    }

    [Fact]
    public void Job13_PauseStopsTimeAndEscapeEndsOrQuits()
    {
        Click("Play");
        Click("Pause");
        // With timeScale 0 a slime stays put through a full second of waiting.
        Assert.Equal(0f, Time.timeScale);
        Vector3 slime = Object.FindObjectOfType<Enemy>().transform.position;
        Wait(1);
        Assert.Equal(slime.ToString(), Object.FindObjectOfType<Enemy>().transform.position.ToString());
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(env.PausePanel.activeSelf);

        // Escape ends a round during play but opens the quit panel on the ready screen.
        scene.Key("escape");
        Assert.True(env.EndPanel.activeSelf);
        Click("Home");
        scene.Key("escape");
        Assert.True(env.QuitPanel.activeSelf);
        Click("QuitNo");
        Assert.False(env.QuitPanel.activeSelf);
        scene.Key("escape");
        Click("QuitYes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Job14_TheShopSellsForGoldOrAdsAndEquips()
    {
        Click("Shop");
        scene.Drag("Scroller", 100, 600);
        scene.Release("Scroller");
        // The weapon reached by this scroll costs 100: refused with no gold, bought with 150
        // given, leaving 50.
        Assert.Equal("100", env.BuyButton.transform.GetChild(0).GetComponent<Text>().text);
        Assert.False(scene.Click("Buy"));
        GiveGold(150);
        Wait(0.1f);
        Click("Buy");
        Assert.Equal(50, data.Gold);
        Click("Select");
        Assert.Equal(2, data.NowWeapon);
        Assert.Equal("๑•̀_•́๑", env.SelectButton.transform.GetChild(0).GetComponent<Text>().text);

        // The next weapon is paid in ads: each Buy lowers the count, a press straight after is
        // refused, and after 5.1 s the last one grants weapon 3, owned but not equipped.
        scene.Drag("Scroller", 200, 600);
        scene.Release("Scroller");
        Assert.Equal("2 Left", env.BuyButton.transform.GetChild(0).GetComponent<Text>().text);
        Click("Buy");
        Assert.Equal("1 Left", env.BuyButton.transform.GetChild(0).GetComponent<Text>().text);
        Assert.False(scene.Click("Buy"));
        Wait(5.1f);
        Click("Buy");
        Assert.Contains(3, data.MyWeaponList);
        Assert.Equal("SELECT", env.SelectButton.transform.GetChild(0).GetComponent<Text>().text);

        Click("ShopClose");
        // With weapon 2 equipped, the ready screen shows STR 2 in red.
        Assert.Equal("STR 2", env.STRView.text);
        Assert.Equal(Color.red.ToString(), env.STRView.color.ToString());
    }

    [Fact]
    public void Job15_TheTowerAdBringsAPetAndTurnsTheTowerOff()
    {
        // Walking into the tower pauses time; the ad gives a pet and restores time.
        WalkIntoTower();
        Assert.Equal(0f, Time.timeScale);
        Click("WatchAd");
        Assert.True(env.hasPet);
        Assert.Equal(1f, Time.timeScale);
        scene.Release("VirtualJoystick");
        Wait(6);
        Pet pet = Object.FindObjectOfType<Pet>();
        // After 6 s the pet has caught up within 3.2 units, idles, and the tower's box is off.
        Assert.InRange(Vector3.Distance(pet.transform.position, env.Player.transform.position), 0f, 3.2f);
        Assert.True(pet.GetComponent<Animator>().GetBool("isIdle"));
        Assert.False(env.towerTr.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Job16_PurchasesAreGrantedOnlyWhenTheStoreSaysPaid()
    {
        // With the store not answering paid, none of the three products changes anything.
        Click("IAP");
        Click("Buy1000Gold");
        Click("NoAds");
        Click("BuyResetStat");
        Assert.Equal(0, data.Gold);
        Assert.False(data.AdsRemoved);

        // Level 3 and one point spent give the stat reset something to undo: it returns Hp to 1
        // with 7 points.
        data.Lv = 3;
        Click("IAPClose");
        Click("HpUp");
        Click("IAP");
        // answerPaid is static, so finally resets it even after a failed assertion, keeping other
        // tests unpaid.
        UnityPurchasing.answerPaid = true;
        try
        {
            Click("Buy1000Gold");
            Assert.Equal(1000, data.Gold);
            Click("IAP");
            Click("NoAds");
            Assert.True(data.AdsRemoved);
            Click("IAP");
            Assert.False(env.NoAdsBuyButton.GetComponent<Button>().interactable);
            Click("BuyResetStat");
            Assert.Equal(new[] { 1, 7 }, new[] { player.Hp, data.LeftStat });
        }
        finally
        {
            UnityPurchasing.answerPaid = false;
        }
    }

    [Fact]
    public void Job17_SoundAndMusicMute()
    {
        Click("Sound");
        Assert.False(data.SoundOn);
        Assert.True(SoundManager.instance.disAbleMark.activeSelf);
        AudioClip last = LastSound();
        Click("Credit");
        // The last clip is unchanged after a click, so with sound off clicks play nothing.
        Assert.Same(last, LastSound());

        Click("Music");
        Assert.False(Music().isPlaying);
        Wait(0.1f);
        Assert.Contains("marks: SoundOffMark, MusicOffMark", scene.Show());
        Assert.Contains("music: off", scene.Show());
        Click("Play");
        // Music stays off when a round starts; switching it on again from the ready screen plays
        // the ingame clip.
        Assert.False(Music().isPlaying);
        scene.Key("escape");
        Click("Home");
        Click("Music");
        Assert.True(Music().isPlaying);
        Assert.Equal("ingame", Music().clip.name);
    }

    [Fact]
    public void Job18_PanelsToggleAndLinksOpen()
    {
        Click("Credit");
        Assert.True(env.CreditPanel.activeSelf);
        // Printed captures what the click writes to the console.
        Assert.Contains("[OpenURL] https://", Printed(() => Click("Link")));
        Click("CreditClose");
        Assert.False(env.CreditPanel.activeSelf);
        Click("InfoClose");
        Assert.False(env.InfoPanel.activeSelf);
        Click("Info");
        Assert.True(env.InfoPanel.activeSelf);
    }

    [Fact]
    public void Job19_TheLeaderboardHoldsTheBestScore()
    {
        Click("Play");
        env.GameScore = 4;
        scene.Key("escape");
        Click("Home");
        // The leaderboard receives the best score, 4, from the round before.
        Assert.Contains("YOUR_LEADERBOARD_ID: 4", Printed(() => Click("Leaderboard")));
    }
}
