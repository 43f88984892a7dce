/*
 * Builds the whole game scene in code and then drives it one player action at a time. Build makes
 * every object under an inactive root, wires the game's fields, and records each button, cover,
 * panel and label in this instance's tables. It then activates the root and runs one frame. Click,
 * Drag, Release and Key each act on what is live and then advance one Engine frame, while Wait
 * advances time by a given number of seconds. Show reads the live scene back out as text lines,
 * using the same on-screen test as Click for buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the game's scene in code from the game's own classes, as Unity would load it
/// (everything built inactive, fields wired, then activated so every Awake runs before any Start), and
/// turns a player's taps, drags, keys and waits into calls on it. Art is blank placeholders.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Kept so Show can read the panels, bars and player state that Build wired into it.
    /// </summary>
    public Environment environment;
    /// <summary>
    /// Drag and Release accept only this joystick and the shop scroller below, both set in Build.
    /// </summary>
    public VirtualJoystick joystick;
    public Scroller scroller;
    /// <summary>
    /// Buttons by the name given to Tap; Add throws on a repeated name, so every tapped name in
    /// Build must be unique.
    /// </summary>
    readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    /// <summary>
    /// Maps a button to the image that blocks it; while that image is active in the hierarchy,
    /// Click refuses the button and Show leaves it out.
    /// </summary>
    readonly Dictionary<Button, GameObject> covers = new Dictionary<Button, GameObject>();
    /// <summary>
    /// Every panel made through Panel, in creation order, which is the order Show lists the active
    /// ones in.
    /// </summary>
    readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Every label made through Label; Show prints those that are active and not empty.
    /// </summary>
    readonly List<Text> texts = new List<Text>();
    /// <summary>
    /// Pointer data of the drag in progress: set by Drag, reused by Release, and null when nothing
    /// is held.
    /// </summary>
    PointerEventData touch;

    /// <summary>
    /// SetParent with false keeps the new object's local position at zero, so it starts at its
    /// parent's origin until moved. Made under the inactive root, its components do not wake until
    /// that root is activated.
    /// </summary>
    static GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// The box is centred on the object and sized in its local units; the collider is returned so
    /// callers can store it.
    /// </summary>
    static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    // Wires a private [SerializeField] field as the Inspector would.
    static void Set(object target, string field, object value)
    {
        // GetField with these flags sees only non-public instance fields declared on the target's
        // own type; a misspelt name or an inherited private field gives null, and SetValue then
        // fails with a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Panels start hidden; Build switches on only ReadyPanel.
    /// </summary>
    GameObject Panel(string name, GameObject canvas)
    {
        var panel = Make(name, canvas);
        panel.SetActive(false);
        panels.Add(panel);
        return panel;
    }

    Text Label(string name, GameObject parent)
    {
        var text = Make(name, parent).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    /// <summary>
    /// Returns the button's GameObject rather than the Button so callers can hang marks, labels or
    /// a cover on it; GetComponent recovers the Button where a field needs it.
    /// </summary>
    GameObject Tap(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        buttons.Add(name, button);
        return button.gameObject;
    }

    /// <summary>
    /// The cover is keyed by the Button on the given object, so the object passed must be one made
    /// by Tap.
    /// </summary>
    GameObject Cover(string name, GameObject parent, GameObject button)
    {
        var cover = Make(name, parent);
        cover.AddComponent<Image>();
        covers.Add(button.GetComponent<Button>(), cover);
        return cover;
    }

    // Every clip field gets a blank clip of its own name.
    static void Clips(MonoBehaviour manager)
    {
        // GetFields without flags returns public fields only, so a private [SerializeField] clip
        // is not filled here. Each clip is named after its field, which is the name Show prints
        // for sound and music.
        foreach (FieldInfo f in manager.GetType().GetFields())
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(manager, new AudioClip(f.Name));
    }

    public static GameScene Build()
    {
        Engine.Reset();
        var s = new GameScene();
        // The root stays inactive while everything is built, so no component's Awake or OnEnable
        // runs before its fields are wired; it is activated at the end of Build.
        var scene = new GameObject("Scene");
        scene.SetActive(false);
        var prefabs = Make("Prefabs", scene);
        // Prefabs is switched off on its own, so it stays inactive after the root comes on: its
        // objects are templates that never wake, and Show's searches, which see only active
        // objects, never list them.
        prefabs.SetActive(false);
        // Sound and music wake before Environment, which plays a click on the first launch.
        var sound = Make("SoundManager", scene);
        sound.AddComponent<AudioSource>();
        var soundManager = sound.AddComponent<SoundManager>();
        Clips(soundManager);
        var music = Make("BGMManager", scene);
        music.AddComponent<AudioSource>();
        var bgm = music.AddComponent<BGMManager>();
        Clips(bgm);
        // IAPManager gets no fields here; its Start looks Environment up by type.
        var iap = Make("IAPManager", scene).AddComponent<IAPManager>();
        var env = s.environment = Make("Environment", scene).AddComponent<Environment>();

        // Prefabs
        var damageLog = Make("DamageLog", prefabs);
        damageLog.AddComponent<TextMesh>();
        damageLog.AddComponent<DamageLog>();

        var gold = Make("Gold", prefabs);
        gold.AddComponent<ItemIdle>();
        var coin = Make("Coin", gold);
        // Each coin carries 10 in the private amount field.
        Set(coin.AddComponent<Gold>(), "amount", 10);
        Box(coin, 1, 1, 1);

        var enemy = Make("Slime", prefabs, "Enemy");
        var slime = enemy.AddComponent<Enemy>();
        slime.slimeCollider = Box(enemy, 1, 1, 1);
        enemy.AddComponent<Animator>();
        Make("Body", enemy);
        slime.LogPoint = Make("LogPoint", enemy).transform;
        slime.LogPoint.localPosition = new Vector3(0, 1.5f, 0);
        slime._particleSystem1 = Make("DieParticle", enemy).AddComponent<ParticleSystem>();
        slime._particleSystem2 = Make("PartParticle", enemy).AddComponent<ParticleSystem>();
        slime.Gold = gold;
        slime.DamageLog = damageLog;
        Set(slime, "slimeMat", new Material("Slime"));
        Set(slime, "slimePartMat", new Material("SlimePart"));
        Set(slime, "slimeColor", new[] { new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(1f, 0.85f, 0.2f), new Color(0.7f, 0.3f, 0.9f), new Color(1f, 0.3f, 0.3f) });

        var missle = Make("Missle", prefabs, "Missle");
        missle.AddComponent<SlimeMissle>();
        Box(missle, 0.5f, 0.5f, 0.5f);

        var bossObject = Make("BossSlime", prefabs, "BossEnemy");
        var boss = bossObject.AddComponent<BossEnemy>();
        boss.slimeCollider = Box(bossObject, 2.5f, 2.5f, 2.5f);
        bossObject.AddComponent<Animator>();
        Make("Body", bossObject);
        boss.SpawnPoints = Make("SpawnPoints", bossObject).transform;
        // Four missile points at 90 degree steps round the boss: each offset (0, 1, 2) is turned
        // by the point's own rotation, so i = 1 gives (2, 1, 0), i = 2 gives (0, 1, -2) and i = 3
        // gives (-2, 1, 0), each facing outward.
        boss.MissleSpawnPoint = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            boss.MissleSpawnPoint[i] = Make("MissleSpawnPoint" + i, boss.SpawnPoints.gameObject).transform;
            boss.MissleSpawnPoint[i].localRotation = Quaternion.Euler(0, 90 * i, 0);
            boss.MissleSpawnPoint[i].localPosition = boss.MissleSpawnPoint[i].localRotation * new Vector3(0, 1, 2);
        }
        boss._particleSystem1 = Make("DieParticle", bossObject).AddComponent<ParticleSystem>();
        boss._particleSystem2 = Make("PartParticle", bossObject).AddComponent<ParticleSystem>();
        boss._particleSystem3 = Make("SmokeParticle", bossObject).AddComponent<ParticleSystem>();
        boss.Missle = missle;
        boss.Gold = gold;
        boss.DamageLog = damageLog;

        var randomItem = Make("RandomItem", prefabs);
        randomItem.AddComponent<ItemIdle>();
        var item = Make("Item", randomItem, "Item");
        item.AddComponent<RandomItem>();
        Box(item, 1, 1, 1);

        var spiderWeb = Make("SpiderWebObject", prefabs);
        var web = Make("Web", spiderWeb);
        web.AddComponent<SpiderWeb>();
        Box(web, 4, 1, 4);

        var pig = Make("PetPig", prefabs);
        pig.AddComponent<Pet>();
        pig.AddComponent<NavMeshAgent>().speed = 6f;
        pig.AddComponent<Animator>();

        var goldImage = Make("GoldImage", prefabs);
        goldImage.AddComponent<Image>();
        goldImage.AddComponent<GoldDrop>();

        // Player
        var player = Make("Player", scene);
        var character = player.AddComponent<Character>();
        var control = player.AddComponent<ThirdPersonUserControl>();
        character.Speed = 6f;
        character.material = new Material("Player");
        // The hurtbox, not the Player root, carries the Player tag; the root itself is left
        // Untagged.
        var hurtbox = Make("Hurtbox", player, "Player");
        Box(hurtbox, 1, 2, 1);
        var dmgRange = hurtbox.AddComponent<CharacterDmgRange>();
        dmgRange.DamageLog = damageLog;
        Set(dmgRange, "environment", env);
        character.DamagedRange = hurtbox;
        character.AttackRange = Make("AttackRange", player, "WeaponAtk");
        // The attack box reaches from 0.4 to 2.0 units ahead of the player: centred 1.2 forward
        // with a depth of 1.6.
        character.AttackRange.transform.localPosition = new Vector3(0, 0, 1.2f);
        Box(character.AttackRange, 2, 2, 1.6f);
        // The same object carries Attack and the particle system handed to it as Slash.
        character.AttackRange.AddComponent<Attack>().Slash = character.AttackRange.AddComponent<ParticleSystem>();
        Box(Make("ItemCollector", player, "ItemCollector"), 1.5f, 2, 1.5f);
        character.Ghost = Make("Ghost", player);
        character.CriticalIcon = Make("CriticalIcon", player);
        // CriticalIcon and DizzyEffect start off; Show reports them only while active.
        character.CriticalIcon.SetActive(false);
        character.DizzyEffect = Make("DizzyEffect", player);
        character.DizzyEffect.AddComponent<dizzy>();
        character.DizzyEffect.SetActive(false);
        character._healEffect = Make("HealEffect", player).AddComponent<ParticleSystem>();
        character._blackSmoke = Make("BlackSmoke", player).AddComponent<ParticleSystem>();
        character.SpiderWebObject = spiderWeb;

        // One weapon per ID; the skill weapons get their skill objects.
        var weapons = Make("Weapons", player);
        // The array index equals the weapon ID, 0 to 14, and every weapon is a child of Player, so
        // each wakes with the player.
        env.WeaponList = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            var weapon = Make("Weapon" + i, weapons).AddComponent<WeaponObject>();
            weapon.ID = i;
            weapon.SpawnPoint = Make("SpawnPoint", weapon.gameObject).transform;
            weapon.SpawnPoint.localPosition = new Vector3(0, 1, 1);
            // Null for a weapon whose skill is 0; see SkillObject.
            weapon.thisSkill = SkillObject(prefabs, i);
            env.WeaponList[i] = weapon.gameObject;
        }

        var camera = Make("Main Camera", scene, "MainCamera");
        // The camera starts 12 up and 10 behind the origin, and MainCamera is given the player as
        // its Target.
        camera.transform.position = new Vector3(0, 12, -10);
        camera.AddComponent<Camera>();
        var mainCamera = env.mainCamera = camera.AddComponent<MainCamera>();
        mainCamera.Target = player.transform;

        // World
        Make("Ground", scene).AddComponent<GroundPart>();
        env.gameLight = Make("Light", scene);
        var displayZone = Make("DisplayZone", scene);
        displayZone.SetActive(false);
        Set(env, "DisplayZone", displayZone);
        var tower = Make("AdvTower", scene);
        tower.transform.position = new Vector3(10, 0, 10);
        Box(tower, 2, 4, 2);
        tower.AddComponent<AdvTower>().environment = env;
        env.towerTr = tower.transform;
        var hpdrink = Make("Hpdrink", scene);
        hpdrink.transform.position = new Vector3(-8, 0, 6);
        hpdrink.AddComponent<Hpdrink>();
        Box(hpdrink, 1, 1, 1);
        var deadZone = Make("DeadZone", scene);
        // A 200 by 20 by 10 box centred 25 units along z, spanning x from -100 to 100 and z from
        // 20 to 30.
        deadZone.transform.position = new Vector3(0, 0, 25);
        Box(deadZone, 200, 20, 10);
        var label = Make("PlayerLabel", scene).AddComponent<Player3DUI>();
        label.target = player.transform;
        label.offset = new Vector3(0, 2.5f, 0);
        Set(env, "garbageCollector", Make("GarbageCollector", scene).transform);

        // UI
        var canvas = Make("Canvas", scene);
        // ReadyPanel is made through Panel like the rest, so Show tracks it, then switched on as
        // the one panel visible at launch.
        var ready = env.ReadyPanel = s.Panel("ReadyPanel", canvas);
        ready.SetActive(true);
        env.MaxScoreView = s.Label("BestScore", ready);
        env.GameTitle = s.Label("Title", ready);
        env.MaxHpView = s.Label("HP", ready);
        env.STRView = s.Label("STR", ready);
        env.SPEEDView = s.Label("DEX", ready);
        env.LeftStatView = s.Label("Points", ready);
        env.LevelView = s.Label("Level", ready);
        env.WeaponInfoView = s.Label("WeaponInfo", ready);
        env.Device = s.Label("Device", ready);
        env.ExpView = Make("ExpBar", ready).AddComponent<Image>();
        // Each stat button passes its stat name to StatUpClick; the DEX button and label pair with
        // the SPEEDView field.
        env.HpUpButton = s.Tap("HpUp", ready, () => env.StatUpClick("HP"));
        env.StrUpButton = s.Tap("StrUp", ready, () => env.StatUpClick("STR"));
        env.DexUpButton = s.Tap("DexUp", ready, () => env.StatUpClick("DEX"));
        env.StatInfo = Make("StatInfo", ready);
        s.Tap("Play", ready, env.Play);
        s.Tap("Shop", ready, env.Shop);
        s.Tap("Credit", ready, env.Credit);
        s.Tap("Info", ready, env.Info);
        s.Tap("IAP", ready, env.IAP);
        s.Tap("Leaderboard", ready, env.ShowLeaderboard);
        // Tap returns the button object, so each off mark becomes a child of its Sound or Music
        // button; the mark is created active.
        soundManager.disAbleMark = Make("SoundOffMark", s.Tap("Sound", ready, soundManager.SoundMute));
        bgm.disAbleMark = Make("MusicOffMark", s.Tap("Music", ready, bgm.MusicMute));

        var quit = env.QuitPanel = s.Panel("QuitPanel", canvas);
        s.Tap("QuitYes", quit, env.Quit);
        s.Tap("QuitNo", quit, env.QuitOff);

        var play = env.PlayPanel = s.Panel("PlayPanel", canvas);
        play.AddComponent<Image>();
        env.StageLevelView = s.Label("Stage", play);
        env.ScoreView = s.Label("Score", play);
        env.GoldView = s.Label("Gold", play);
        env.HpView = s.Label("HpText", play);
        env.hp_Bar = Make("HpBar", play).AddComponent<Image>();
        character.SkillGaugeImage = Make("SkillGauge", play).AddComponent<Image>();
        // pauseButton wants the Button component, while Tap returns its object.
        env.pauseButton = s.Tap("Pause", play, env.Pause).GetComponent<Button>();
        env.Joystick = Make("Joystick", play);
        // The joystick sits at screen point (100, 150); Drag presses at that centre, so 'drag
        // VirtualJoystick 100 250' moves the touch 100 points straight up.
        env.Joystick.transform.position = new Vector3(100, 150, 0);
        control.joystick = s.joystick = env.Joystick.AddComponent<VirtualJoystick>();

        // The pause panel is assigned to Environment in the same statement, and its Resume button
        // calls the same Pause method as the Pause button.
        s.Tap("Resume", env.PausePanel = s.Panel("PausePanel", canvas), env.Pause);

        var adsHelper = Make("UnityAdsHelper", env.gameObject).AddComponent<UnityAdsHelper>();
        // Environment reaches the helper through its private unityAdsHelper field.
        Set(env, "unityAdsHelper", adsHelper);
        var beforeEnd = env.BeforEndPanel = s.Panel("ContinuePanel", canvas);
        // Both ad buttons call ShowRewardedAd directly on the helper, with different arguments;
        // only GiveUp and CloseAd go through Environment.
        s.Tap("Continue", beforeEnd, () => adsHelper.ShowRewardedAd(0));
        s.Tap("GiveUp", beforeEnd, env.End);
        var adv = env.AdvPanel = s.Panel("AdvPanel", canvas);
        s.Tap("WatchAd", adv, () => adsHelper.ShowRewardedAd(3));
        s.Tap("CloseAd", adv, env.InGameAdvUI);

        var end = env.EndPanel = s.Panel("EndPanel", canvas);
        env.EndScoreView = s.Label("EndScore", end);
        env.EndMaxScoreView = s.Label("EndBest", end);
        env.EndGoldView = s.Label("EndGold", end);
        env.NowGoldView = s.Label("NowGold", end);
        env.RewardMutiplyView = s.Label("Multiplier", end);
        s.Tap("Home", end, env.Home);
        // The cover is an image beside the GoldAd button, not over it; Click checks it through the
        // covers table, so the button is refused whenever AdsButtonCover is active.
        env.AdsButtonCover = s.Cover("GoldAdCover", end, s.Tap("GoldAd", end, env.GoldRewardAds));

        var shop = env.ShopPanel = s.Panel("ShopPanel", canvas);
        env.ShopGoldView = s.Label("ShopGold", shop);
        var scrollerObject = Make("Scroller", shop);
        // The scroller's centre is the screen point (300, 600), where Drag presses.
        scrollerObject.transform.position = new Vector3(300, 600, 0);
        var scroll = s.scroller = scrollerObject.AddComponent<Scroller>();
        scroll.content = Make("Items", scrollerObject).transform;
        // Shop items lie in a row, item i at i times itemWidth along x; with an itemWidth of 200,
        // item 3 would sit at 600.
        for (int i = 0; i < 15; i++)
            Make("Item" + i, scroll.content.gameObject).transform.localPosition = new Vector3(i * scroll.itemWidth, 0, 0);
        Set(env, "scroller", scroll);
        env.SelectButton = s.Tap("Select", shop, env.SelectItem);
        // These labels are children of buttons, so Show prints them only while their button is
        // active.
        s.Label("SelectText", env.SelectButton);
        env.BuyButton = s.Tap("Buy", shop, env.BuyItem);
        s.Label("Price", env.BuyButton);
        env.GoldImage = Make("GoldIcon", env.BuyButton);
        env.AdsImage = Make("AdIcon", env.BuyButton);
        // BuyCover hangs off the shop panel but blocks the Buy button through the covers table.
        env.BuyButtonCover = s.Cover("BuyCover", shop, env.BuyButton);
        s.Tap("ShopClose", shop, env.Shop);

        var credit = env.CreditPanel = s.Panel("CreditPanel", canvas);
        s.Tap("CreditClose", credit, env.Credit);
        s.Tap("Link", credit, () => env.OpenLink("https://example.com/"));
        s.Tap("ResetData", credit, env.ResetPlayerData);
        s.Tap("InfoClose", env.InfoPanel = s.Panel("InfoPanel", canvas), env.Info);

        var iapPanel = env.IAPPanel = s.Panel("IAPPanel", canvas);
        // The 1000 gold button calls the IAPProduct on this panel, while the reset-stat button
        // calls IAPManager directly.
        var product = iapPanel.AddComponent<IAPProduct>();
        s.Tap("Buy1000Gold", iapPanel, product.Buy1_09Dollar);
        env.NoAdsBuyButton = s.Tap("NoAds", iapPanel, product.BuyNoAds);
        Make("Outline", env.NoAdsBuyButton).AddComponent<Outline>();
        s.Tap("BuyResetStat", iapPanel, iap.BuyResetStat);
        s.Tap("IAPClose", iapPanel, env.IAP);

        env.GoldParty = Make("GoldParty", canvas);
        env.GoldParty.AddComponent<GoldParty>().GoldImage = goldImage;
        // GoldParty starts off; while it is active, Show counts the GoldDrop objects.
        env.GoldParty.SetActive(false);

        // Enemy, boss, item and pet are the inactive templates under Prefabs; Player is the live
        // player.
        env.Player = player;
        env.Enemy = enemy;
        env.BossEnemy = bossObject;
        env.randomItem = randomItem;
        env.petPig = pig;

        // Activating the root wakes everything except the Prefabs branch and the objects switched
        // off above, which stay inactive; one frame then runs so the first command meets a running
        // scene.
        scene.SetActive(true);
        Engine.Frame();
        return s;
    }

    // Skill objects: Energy Ball and Hell Fire are thrown, Wind Slash flies, Sunset and It burst around the
    // player, the bat's ball rolls and spins, the frying pan's egg lies where it falls. The Healing Sword's
    // aura follows the player and hits nothing: WeaponObject does the healing.
    static GameObject SkillObject(GameObject prefabs, int weaponID)
    {
        // The weapon's skill as an int; 0 means the weapon has none and gets no skill object.
        int skillID = (int)new Weapon(weaponID).GetSkill();
        if (skillID == 0)
            return null;
        // Tagged SkillAtk, the tag Show searches to list active skills; the object itself is a
        // template under Prefabs.
        var skill = Make("Skill" + weaponID, prefabs, "SkillAtk");
        switch ((Skill)skillID)
        {
            case Skill.Energy_Ball:
            case Skill.Hell_Fire:
                var thrown = skill.AddComponent<ThrowSkill>();
                thrown.ID = skillID;
                thrown.LifeTime = 2f;
                thrown.speed = 10f;
                break;
            case Skill.Wind_Slash:
                var wind = skill.AddComponent<WindAttack>();
                wind.LifeTime = 1.5f;
                wind.speed = 12f;
                break;
            case Skill.Baseball:
            case Skill.Fried_Egg:
                var ball = skill.AddComponent<SkillCtrl>();
                ball.ID = skillID;
                ball.LifeTime = 3f;
                ball.speed = skillID == (int)Skill.Baseball ? 10f : 0f;
                break;
            // Every other skill, Healing included, gets a CloseSkill that lives 1 second.
            default:
                var close = skill.AddComponent<CloseSkill>();
                close.ID = skillID;
                close.LifeTime = 1f;
                if (skillID == (int)Skill.Healing)
                {
                    skill.AddComponent<BuffSkill>();
                    // Healing returns before Box, so its aura has no collider.
                    return skill;
                }
                break;
        }
        Box(skill, 3, 2, 3);
        return skill;
    }

    /// <summary>Taps the button of that name if it is on screen: active, enabled, interactable and not covered.</summary>
    public bool Click(string name)
    {
        Button button;
        GameObject cover;
        // Refuses an unknown name, a button that is inactive, disabled or not interactable, and
        // one whose cover is active; a cover inside a hidden panel does not block.
        if (!buttons.TryGetValue(name, out button) || !OnScreen(button) || (covers.TryGetValue(button, out cover) && cover.activeInHierarchy))
            return false;
        // Invoke runs the listeners added by Tap directly, without an EventSystem, and one frame
        // then lets the game react.
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    static bool OnScreen(Button button)
    {
        // Covers are not checked here; Click and Show add that test.
        return button.gameObject.activeInHierarchy && button.enabled && button.interactable;
    }

    MonoBehaviour Touchable(string component)
    {
        // Only the names VirtualJoystick and Scroller are known; an unknown name, or a target
        // whose object is inactive, gives null.
        MonoBehaviour target = component == "VirtualJoystick" ? joystick : component == "Scroller" ? (MonoBehaviour)scroller : null;
        return target != null && target.gameObject.activeInHierarchy ? target : null;
    }

    /// <summary>A touch goes down on the component's centre and drags to the screen point (x, y).</summary>
    public bool Drag(string component, float x, float y)
    {
        MonoBehaviour target = Touchable(component);
        if (target == null)
            return false;
        // The component's transform position is taken as its screen centre; converting to Vector2
        // drops z.
        Vector2 centre = target.transform.position;
        touch = new PointerEventData(null) { pressPosition = centre, position = centre };
        (target as IPointerDownHandler)?.OnPointerDown(touch);
        (target as IBeginDragHandler)?.OnBeginDrag(touch);
        touch.position = new Vector2(x, y);
        (target as IDragHandler)?.OnDrag(touch);
        Engine.Frame();
        return true;
    }

    public bool Release(string component)
    {
        MonoBehaviour target = Touchable(component);
        // Release needs the pointer left by Drag; it sends up and end-drag with that pointer's
        // last position, then clears it so a second Release fails.
        if (target == null || touch == null)
            return false;
        (target as IPointerUpHandler)?.OnPointerUp(touch);
        (target as IEndDragHandler)?.OnEndDrag(touch);
        touch = null;
        Engine.Frame();
        return true;
    }

    public void Key(string name)
    {
        // The key is pressed before the frame so Input.GetKeyDown sees it during that frame.
        Engine.PressKey(name);
        Engine.Frame();
    }

    public void Wait(float seconds)
    {
        // Time advances by the given seconds; unlike the other actions, no extra frame is added
        // here.
        Engine.Step(seconds);
    }

    /// <summary>What the screen shows and plays: panels, buttons, texts, bars, effects, sound and music, and where things are.</summary>
    public string Show()
    {
        var lines = new List<string>();
        lines.Add("panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        // Buttons pass the same test as in Click, so every listed name can be clicked.
        lines.Add("buttons: " + string.Join(", ", buttons.Where(b => OnScreen(b.Value) && !(covers.ContainsKey(b.Value) && covers[b.Value].activeInHierarchy)).Select(b => b.Key)));
        foreach (Text text in texts)
            if (text.gameObject.activeInHierarchy && text.text.Length > 0)
                lines.Add(text.name + ": " + text.text.Replace("\n", " / ").TrimEnd(' ', '/'));
        if (environment.PlayPanel.activeInHierarchy)
            lines.Add("HP bar: " + environment.hp_Bar.fillAmount.ToString("0.00"));
        if (environment.ReadyPanel.activeInHierarchy)
            lines.Add("EXP bar: " + environment.ExpView.fillAmount.ToString("0.00"));
        Character player = environment.PlayerChar;
        if (environment.PlayPanel.activeInHierarchy)
        {
            lines.Add("skill bar: " + player.SkillGaugeImage.fillAmount.ToString("0.00"));
            var effects = new List<string>();
            if (player.Ghost.activeSelf)
                effects.Add("ghost");
            if (player.cState == CharacterState.vanish)
                effects.Add("vanish");
            if (player.CriticalIcon.activeSelf)
                effects.Add("critical icon");
            if (player.DizzyEffect.activeSelf)
                effects.Add("dizzy");
            if (player._healEffect.isPlaying)
                effects.Add("heal");
            Color body = player.material.color;
            // A hit flash is a body colour of exactly pure red while the player is not vanished.
            if (body.r == 1 && body.g == 0 && body.b == 0 && player.cState != CharacterState.vanish)
                effects.Add("hit flash");
            if (effects.Count > 0)
                lines.Add("effects: " + string.Join(", ", effects));
        }
        // Lists the names of whichever of the two managers' off marks are active.
        var marks = new[] { SoundManager.instance.disAbleMark, BGMManager.instance.disAbleMark }.Where(m => m.activeInHierarchy);
        if (marks.Any())
            lines.Add("marks: " + string.Join(", ", marks.Select(m => m.name)));
        // Only the most recent one-shot clip is reported.
        AudioClip sound = SoundManager.instance.GetComponent<AudioSource>().lastOneShot;
        if (sound != null)
            lines.Add("sound: " + sound.name);
        AudioSource music = BGMManager.instance.GetComponent<AudioSource>();
        lines.Add("music: " + (music.isPlaying ? music.clip.name : "off"));
        lines.Add("player " + environment.Player.transform.position);
        // FindObjectsOfType and FindGameObjectsWithTag skip inactive objects, so the templates
        // under Prefabs never appear, only active objects.
        foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>())
            lines.Add("slime " + e.transform.position + " HP " + e.Hp);
        foreach (BossEnemy b in UnityEngine.Object.FindObjectsOfType<BossEnemy>())
            lines.Add("boss " + b.transform.position);
        foreach (RandomItem i in UnityEngine.Object.FindObjectsOfType<RandomItem>())
            lines.Add("item " + i.transform.position);
        foreach (Gold g in UnityEngine.Object.FindObjectsOfType<Gold>())
            lines.Add("gold " + g.transform.position);
        foreach (Pet p in UnityEngine.Object.FindObjectsOfType<Pet>())
            lines.Add("pet " + p.transform.position);
        foreach (DamageLog d in UnityEngine.Object.FindObjectsOfType<DamageLog>())
            lines.Add("number " + d.GetComponent<TextMesh>().text + " " + d.GetComponent<TextMesh>().color);
        foreach (SlimeMissle m in UnityEngine.Object.FindObjectsOfType<SlimeMissle>())
            lines.Add("missile " + m.transform.position);
        foreach (GameObject skill in GameObject.FindGameObjectsWithTag("SkillAtk"))
            lines.Add("skill " + skill.GetComponent<MonoBehaviour>().GetType().Name + " " + skill.transform.position);
        foreach (SpiderWeb w in UnityEngine.Object.FindObjectsOfType<SpiderWeb>())
            lines.Add("web " + w.transform.position);
        if (environment.GoldParty.activeInHierarchy)
            lines.Add("gold party: " + UnityEngine.Object.FindObjectsOfType<GoldDrop>().Length + " coins");
        return string.Join(System.Environment.NewLine, lines);
    }
}
