/*
 * Drives a Unity mobile game from one MonoBehaviour: it keeps the game state (Ready, Play, Pause,
 * BeforeEnd, Block, End), shows and hides the UI panels, runs the enemy, boss, stage and item
 * spawning loops, and handles the shop, rewarded-ad and in-app purchase callbacks. Player progress
 * lives in the static playerData, which is stored as XML under one PlayerPrefs key. Nearly every
 * change follows the same pattern: edit playerData or the Character, call SavePlayerData, then
 * LoadPlayerData, so the character's derived values and the owned weapon list are rebuilt from
 * what was just saved. Each frame Update redraws the panel that belongs to the current State.
 * During Play, guard flags make sure only one spawn coroutine and one stage coroutine run at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.Advertisements;

using UnityEngine;
using UnityEngine.UI;


public class Environment : MonoBehaviour
{
    /// <summary>
    /// Chooses which branch Update and FixedUpdate run. Pause is not handled in either switch, so
    /// while paused nothing is redrawn or spawned.
    /// </summary>
    public GameState State;
    private GameEnvironment gameEnvironment;
    [SerializeField]
    private UnityAdsHelper unityAdsHelper;



    //Panel
    public GameObject ReadyPanel,QuitPanel,PlayPanel,PausePanel,BeforEndPanel,AdvPanel, EndPanel,ShopPanel,CreditPanel,InfoPanel,IAPPanel;        
    //Enemy
    public GameObject Enemy,BossEnemy;
    /// <summary>
    /// Prefab that FixedUpdate places at a random spot every 500 fixed steps during Play.
    /// </summary>
    public GameObject randomItem;
    //Player
    public GameObject Player;
    /// <summary>
    /// The Character component on Player, cached in Awake. Some methods still call
    /// Player.GetComponent&lt;Character&gt;() instead of using this field.
    /// </summary>
    public Character PlayerChar;


    /// <summary>
    /// Rebuilt from the weapon IDs in playerData by LoadWeaponList. Buying a weapon adds to it, and
    /// SavePlayerData writes it back as IDs.
    /// </summary>
    [Header("[Own Weapon List]")]
    [SerializeField]
    public List<Weapon> MyOwnWeaponList;
    /// <summary>
    /// Scene weapon objects. Awake initialises each one before player data is loaded.
    /// </summary>
    public GameObject[] WeaponList;

    //레디화면 UI
    [Header("[Ready Layout]")]
    public Text MaxScoreView,GameTitle, MaxHpView, STRView, SPEEDView, LeftStatView, LevelView, WeaponInfoView, Device;
    public Image ExpView;
    public GameObject HpUpButton, StrUpButton, DexUpButton, StatInfo;

    //플레이 UI
    [Header("[Play Layout]")]
    [SerializeField]
    private Transform garbageCollector;
    public GameObject gameLight;

    //게임 내부 변수

    // 스테이지 레벨
    public int StageLevel = 0;

    // 게임 스코어
    public int GameScore = 0;

    // 획득 골드
    public int GameGold = 0;

    // 획득 경험치
    public int GameExp = 0;


 
    // 카메라
    public MainCamera mainCamera;

    /// <summary>
    /// New coroutine objects are created every Play frame. They are only started when the matching
    /// guard flag is false.
    /// </summary>
    IEnumerator spawnCorutine;
    IEnumerator stagecountCorutine;

    /// <summary>
    /// Counts fixed steps toward the next random item. It is reset to 0 when it reaches 500.
    /// </summary>
    int ItemSpawnCount;
    /// <summary>
    /// Set while SpawnEnemy is running, so Update starts at most one spawn wave at a time.
    /// GameReset clears it because StopAllCoroutines ends the wave before the coroutine can clear
    /// it itself.
    /// </summary>
    bool spawnCall = false;
    /// <summary>
    /// Same guard as spawnCall, but for StageCount.
    /// </summary>
    bool StageCountCall;
    /// <summary>
    /// False on the first death, which opens the continue offer. True once that offer has been
    /// used, so the next death goes straight to End. End sets it back to false.
    /// </summary>
    bool isBonusGame;

    public bool hasPet;

    //게임 내부 UI
    public Text ScoreView,HpView, GoldView, StageLevelView;
    public GameObject Joystick;
    /// <summary>
    /// Player's MaxHealth captured in Play(). The HP bar fill is Health divided by this value.
    /// </summary>
    int MaxHpValue;
    public Image hp_Bar;
    private GameObject GenEnemy;
    private GameObject GenBoss;
    public Button pauseButton;

    //Adv
    public Transform towerTr;
    public GameObject petPig;

    //종료창 UI
    [Header("[End Layout]")]
    int amountRewardGold;
    public Text EndScoreView, EndMaxScoreView, EndGoldView, NowGoldView,RewardMutiplyView;
    /// <summary>
    /// Gold multiplier rolled in End. Random.Range(1, 4) on ints gives 1, 2 or 3.
    /// </summary>
    int rewardMultiply=1;

    public GameObject AdsButtonCover, GoldParty;
    //상점

    [Header("[Shop Layout]")]
    [SerializeField]
    private Scroller scroller;

    [SerializeField]
    private GameObject DisplayZone;

    public Text ShopGoldView;


    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    int AllWeaponCount;
    public GameObject NoAdsBuyButton, GoldImage, AdsImage, BuyButton, SelectButton,BuyButtonCover;
    /// <summary>
    /// Grey used on the ready screen for stats that the current weapon does not boost. Boosted
    /// stats are drawn in red.
    /// </summary>
    Color textColor = new Color(0.32f, 0.32f, 0.32f);
    /// <summary>
    /// True for 5 seconds after an ad purchase is started. While set, the shop covers the ad buy
    /// button.
    /// </summary>
    bool adsCoolTime = false;


    //지속성 저장 변수




    //플레이어데이터
    public static PlayerData playerData;
    /// <summary>
    /// Counts down once per spawn wave. A boss appears when the value before the decrement is below
    /// zero; see SpawnEnemy.
    /// </summary>
    public int BossWaveCountDown = 6;

    // Use this for initialization
    void Awake()
    {

        // Marks the screen when running on the device whose unique identifier matches this string.
        if ("YOUR_TEST_DEVICE_ID".Equals(SystemInfo.deviceUniqueIdentifier))
        {
            Device.text = "테스트 디바이스";

        }
        if(Application.systemLanguage==SystemLanguage.Korean)
        {
            GameTitle.text = "슬라임 랜드";
        }
        else if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            GameTitle.text = "スライムランド";
        }
        else
        {
            GameTitle.text = "SLIME LAND";
        }
      


        // Forces a 600x1024 fullscreen resolution and caps the frame rate at 30.
        Screen.SetResolution(600, 1024, true);
        Application.targetFrameRate = 30;
        ItemSpawnCount = 0;
        PlayerChar = Player.GetComponent<Character>();
        MyOwnWeaponList = new List<Weapon>();
        State = GameState.Ready;

        spawnCall = false;

        // The Character must be initialised before LoadPlayerData, because loading calls
        // RefreshWeapon and CalCharInfo on it.
        PlayerChar.Init(this);

        
          

 
        for (int i = 0; i < WeaponList.Length; i++)
        {
            WeaponList[i].GetComponent<WeaponObject>().Init();
        }
        LoadPlayerData();

        
    }

    /// <summary>
    /// Copies the owned weapon IDs and the character's current weapon, HP, STR and DEX into
    /// playerData, then serialises the whole object to XML under the "player data" key. Character
    /// stats are only persisted through this copy, so a stat change on the Character is lost unless
    /// this runs afterwards.
    /// </summary>
    public void SavePlayerData()
    {
        playerData.MyWeaponList.Clear();
        for (int i = 0; i < MyOwnWeaponList.Count; i++)
        {
               playerData.MyWeaponList.Add(MyOwnWeaponList[i].ID);                
        }

        // WeaponListSize is kept equal to the list count on every save.
        playerData.WeaponListSize = playerData.MyWeaponList.Count;
        playerData.NowWeapon = PlayerChar.NowWeapon.ID;
        playerData.HP = PlayerChar.Hp;
        playerData.STR = PlayerChar.STR;
        playerData.DEX = PlayerChar.DEX;

        XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
        using (StringWriter sw = new StringWriter())
        {
            serializer.Serialize(sw, playerData);
            PlayerPrefs.SetString("player data", sw.ToString());
        }
    }

    // 불러오기
    public void LoadPlayerData()
    {
        // An empty or missing "player data" string means first launch. It is replaced with a fresh
        // profile: level 1, each stat 1, one free stat point, no gold, and only weapon 0 owned.
        // Otherwise the XML is deserialised. Both paths then push the level and stats into the
        // Character and rebuild MyOwnWeaponList.
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));

        string xmlData = PlayerPrefs.GetString("player data");
        if (xmlData.Length == 0)
        {
            playerData = new PlayerData();
            playerData.AdsRemoved = false;
            playerData.SoundOn = true;
            playerData.MusicOn = true;
            playerData.Lv = 1;
            playerData.HP = 1;
            playerData.STR = 1;
            playerData.DEX = 1;
            playerData.EXP = 0;
            playerData.LeftStat = 1;
            playerData.Gold = 0;
            playerData.MyWeaponList.Add(0);
            playerData.WeaponListSize = playerData.MyWeaponList.Count;
            PlayerChar.RefreshWeapon(playerData.NowWeapon);
            PlayerChar.CalCharInfo(playerData.Lv, playerData.HP, playerData.STR, playerData.DEX);
            LoadWeaponList();
        }
        else
        {
            using (StringReader sr = new StringReader(xmlData))
            {
                playerData = serializer.Deserialize(sr) as PlayerData;
            }
            PlayerChar.RefreshWeapon(playerData.NowWeapon);
            PlayerChar.CalCharInfo(playerData.Lv, playerData.HP, playerData.STR, playerData.DEX);
            LoadWeaponList();
        }

        // The "appOpen" counter reads 0 on first launch, so the info panel opens once and the
        // counter becomes 1. After ResetPlayerData it shows again.
        int appOpenCount = PlayerPrefs.GetInt("appOpen");
        if (appOpenCount == 0)
        {
          
            Info();
            PlayerPrefs.SetInt("appOpen", appOpenCount + 1);
        }
    }

    /// <summary>
    /// Clears every PlayerPrefs key: the saved profile and the app-open counter. The in-memory
    /// playerData is left untouched.
    /// </summary>
    public void ResetPlayerData()
    {
       
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Creates a new Weapon for each saved ID, so the list always matches playerData in content and
    /// order.
    /// </summary>
    private void LoadWeaponList()
    {
        MyOwnWeaponList.Clear();
        Debug.Log(playerData.MyWeaponList.Count + "불러온 무기소유 개수");
        for (int i = 0; i < playerData.MyWeaponList.Count; i++)
        {
            Weapon OwnWeapon = new Weapon(playerData.MyWeaponList[i]);
            MyOwnWeaponList.Add(OwnWeapon);
        }

    }

    /// <summary>
    /// Runs the per-frame work for the current State. Ready refreshes the menu and shop. Play keeps
    /// the spawn and stage loops going and updates the HUD. BeforeEnd runs its shutdown once. End
    /// keeps the gold label current.
    /// </summary>
    void Update()
    {

        switch (State)
        {
            // The ready screen and the shop are both refreshed every frame, so stat, gold and
            // purchase changes appear without explicit redraw calls.
            case GameState.Ready:
                Player.SendMessage("SetReadyPosition");
                MaxScoreView.text = "BEST SCORE" + "\n" + playerData.MaxScore;

                if (PlayerChar.NowWeapon.PlusHealth > 0)
                {
                    MaxHpView.text = "HP " + PlayerChar.MaxHealth;
                    MaxHpView.color = Color.red;
                }
                else
                {
                    MaxHpView.text = "HP " + PlayerChar.MaxHealth;
                    MaxHpView.color = textColor;
                }
                if (PlayerChar.NowWeapon.STR > 0)
                {
                    STRView.text = "STR " + (PlayerChar.STR + PlayerChar.NowWeapon.STR);
                    STRView.color = Color.red;
                }
                else
                {
                    STRView.text = "STR " + PlayerChar.STR;
                    STRView.color = textColor;
                }
                if (PlayerChar.NowWeapon.DEX > 0)
                {
                    SPEEDView.text = "DEX " + (PlayerChar.DEX + PlayerChar.NowWeapon.DEX);
                    SPEEDView.color = Color.red;
                }
                else
                {
                    SPEEDView.text = "DEX " + PlayerChar.DEX;
                    SPEEDView.color = textColor;
                }

                LevelView.text = "Lv." + playerData.Lv;
                LeftStatView.text = "POINT " + playerData.LeftStat;
                WeaponInfoView.text = string.Empty + PlayerChar.NowWeapon.ToString();
                // Cast to float so the fill is fractional, for example 30 EXP of 120 needed gives
                // 0.25.
                ExpView.fillAmount = (float)playerData.EXP/PlayerChar.EXPleft;
                // The stat-up buttons are only visible while points remain. This is what keeps
                // StatUpClick from being reached with LeftStat at 0 from the UI.
                if (playerData.LeftStat > 0)
                {
                    HpUpButton.gameObject.SetActive(true);
                    StrUpButton.gameObject.SetActive(true);
                    DexUpButton.gameObject.SetActive(true);

                    StatInfo.gameObject.SetActive(true);
                }
                else
                {
                    HpUpButton.gameObject.SetActive(false);
                    StrUpButton.gameObject.SetActive(false);
                    DexUpButton.gameObject.SetActive(false);
                    StatInfo.gameObject.SetActive(false);
                }

                // 메뉴에서 뒤로가기 버튼을 누를 경우
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    //종료창 띄움
                    if (!QuitPanel.activeSelf)
                    {
                        // The first Escape opens the quit panel. A second Escape is ignored here
                        // while the panel is open; only Quit() called again exits.
                        Quit();
                    }
                   
                }
               
                // Shop section: the scroller's current item index is used directly as a weapon ID.
                ShopGoldView.text = string.Empty + playerData.Gold;




                int currentNum = scroller.GetCurrentItem();


                //무기 구매 여부 확인
                bool hasItem = false;
                // Linear search of owned weapons for the weapon shown in the shop.
                for(int i = 0; i<MyOwnWeaponList.Count; i++)
                {
                    if(currentNum == MyOwnWeaponList[i].ID)
                    {
                        hasItem = true;
                        break;
                    }
                }

                //구매한 무기는 Select버튼
                if (hasItem)
                {
                    // The equipped weapon shows a face label instead of SELECT.
                    if (playerData.NowWeapon == currentNum)
                    {
                        SelectButton.transform.GetChild(0).GetComponent<Text>().text = "๑•̀_•́๑";
                    }
                    else
                    {
                        SelectButton.transform.GetChild(0).GetComponent<Text>().text = "SELECT";
                    }

                    BuyButtonCover.SetActive(false);
                    SelectButton.SetActive(true);
                    BuyButton.SetActive(false);
                }
                //구매 전 무기는 Buy버튼
                else
                {
                    SelectButton.SetActive(false);
                    BuyButton.SetActive(true);

                    //광고 버튼
                    Weapon wp = new Weapon(currentNum);


                    // A weapon with an AdvertisementPrice is unlocked by watching ads rather than
                    // paying gold. Its button is covered when offline or during the 5-second ad
                    // cool-down.
                    if (wp.AdvertisementPrice > 0)
                    {
                        if (Application.internetReachability.Equals(NetworkReachability.NotReachable) || adsCoolTime)
                        {
                            BuyButtonCover.SetActive(true);
                        }
                        else
                        {
                            BuyButtonCover.SetActive(false);
                        }

                        GoldImage.SetActive(false);
                        AdsImage.SetActive(true);

                        

                        // Shows the ads still needed, for example a price of 3 with 1 ad watched
                        // shows "2 Left".
                        BuyButton.transform.GetChild(0).GetComponent<Text>().text = wp.AdvertisementPrice- playerData.AdvertisementCount[currentNum] + " Left";
                        
                    }
                    //돈으로 구매
                    else
                    {
                        // A gold-priced weapon is covered when the player can't afford it. BuyItem
                        // checks the price again itself.
                        if (wp.Price > playerData.Gold)
                        {
                            BuyButtonCover.SetActive(true);
                        }
                        else
                        {
                            BuyButtonCover.SetActive(false);
                        }

                        GoldImage.SetActive(true);
                        AdsImage.SetActive(false);
                        BuyButton.transform.GetChild(0).GetComponent<Text>().text = wp.Price + string.Empty;
                    }

                    
                }



                break;

            // Escape during play toggles the play panel off through Play(), then ends the run
            // immediately without the continue offer.
            case GameState.Play:
                if (Input.GetKeyDown("escape"))
                {
                    Play();
                    End();
                }

                //게임 플레이 중에는 항상 적UI+아이템 생성
                stagecountCorutine = StageCount();
                // Each new coroutine sets its guard flag synchronously on its first step. So a
                // coroutine started this frame blocks further starts until its wait finishes: one
                // spawn wave per 5 s and one stage per 11 s.
                spawnCorutine = SpawnEnemy();


                if (!StageCountCall)
                {
                    StartCoroutine(stagecountCorutine);
                }
                if (!spawnCall)
                {
                    StartCoroutine(spawnCorutine);
                }
                StageLevelView.text = "Stage " + StageLevel;
                ScoreView.text = GameScore.ToString();
                GoldView.text = string.Empty + GameGold;
                HpView.text = Player.GetComponent<Character>().Health + string.Empty;
               
                // Float division gives the bar fill, for example 7 of 10 HP gives 0.7.
                hp_Bar.fillAmount = (float)Player.GetComponent<Character>().Health / MaxHpValue;



                break;
            // Disables input and the player's hit areas, then schedules BeforEnd in 3 s.
            case GameState.BeforeEnd:
                pauseButton.enabled = false;
                //게임 종료 직후
                HpView.text = Player.GetComponent<Character>().Health + string.Empty;
                hp_Bar.fillAmount = (float)Player.GetComponent<Character>().Health / MaxHpValue;
                Joystick.GetComponent<VirtualJoystick>().ResetJoystick();
                Joystick.SetActive(false);
                Player.GetComponent<Character>().AttackRange.SetActive(false);
                Player.GetComponent<Character>().DamagedRange.SetActive(false);
                Invoke("BeforEnd", 3f);
                // Switching to Block right away makes this branch run for a single frame. Without
                // it, a new 3-second BeforEnd invoke would be queued every frame.
                State = GameState.Block;
                break;
            case GameState.End:
                NowGoldView.text = string.Empty + playerData.Gold;
                break;

            case GameState.Block:
                break;


        }



    }

    /// <summary>
    /// Item timer: with a 0.02 s fixed step, 500 steps is 10 s. Items appear within ±45 on x and z
    /// at height 0.5. They are parented under the garbage collector so GameReset removes them.
    /// </summary>
    public void FixedUpdate()
    {
        switch (State)
        {
            case GameState.Play:
                if (ItemSpawnCount == 500)
                {
                    ItemSpawnCount = 0;
                    Vector3 spawnPlace = new Vector3(UnityEngine.Random.Range(-45, 45), 0.5f,
                                       UnityEngine.Random.Range(-45, 45));

                    GameObject RI = Instantiate(randomItem, spawnPlace, randomItem.transform.rotation);
                    RI.name = "RandomItem";

                    GarbegeInput(RI.transform);
                }
                ItemSpawnCount++;
                break;

        }
    }

    /// <summary>
    /// Returns to the ready screen from pause, play or end. Does nothing if the ready panel is
    /// already showing.
    /// </summary>
    public void Home()
    {
        
        SoundManager.instance.PlayMouseClick();
        if(ReadyPanel.activeSelf)
        {

        }
        else
        {
            State = GameState.Ready;
            SetGameEnvironment(GameEnvironment.Day);
            ReadyPanel.SetActive(true);
            PausePanel.SetActive(false);
            PlayPanel.SetActive(false);
            EndPanel.SetActive(false);

            BGMManager.instance.PlayReadyBGM();
        }
    }

    /// <summary>
    /// When the play panel is already active this only hides it; the Escape-to-end path relies on
    /// that. Otherwise it starts play and captures the HP bar maximum.
    /// </summary>
    public void Play()
    {

        SoundManager.instance.PlayMouseClick();
        if (PlayPanel.activeSelf)
        {
            PlayPanel.SetActive(false);
        }
        else
        {
            State = GameState.Play;
            EndPanel.SetActive(false);
            ReadyPanel.SetActive(false);
            PlayPanel.SetActive(true);
            SetGameEnvironment(GameEnvironment.Day);
            AdsButtonCover.SetActive(false);
            MaxHpValue = Player.GetComponent<Character>().MaxHealth;

        }

        
    }

    /// <summary>
    /// Called 3 s after death. The first death in a run opens the continue panel; a death after
    /// BonusPlay goes to End.
    /// </summary>
    private void BeforEnd()
    {
        SoundManager.instance.PlayGameOver();


        if (!isBonusGame)
        {
            isBonusGame = true;
            BeforEndPanel.SetActive(true);

        }
        else
        {
            End();
        }
    }

    /// <summary>
    /// Ends the run: rolls the gold multiplier, updates and submits the best score, adds the
    /// unmultiplied gold, grants experience, saves, and resets the field. If EndPanel is already
    /// open, it only closes it.
    /// </summary>
    public void End()
    {

        if (EndPanel.activeSelf)
        {
            EndPanel.SetActive(false);
        }
        else
        {
            State = GameState.End;
            Time.timeScale = 1;
            

            BGMManager.instance.StopBGM();

            
            ReadyPanel.SetActive(false);
            PausePanel.SetActive(false);
            PlayPanel.SetActive(false);
            BeforEndPanel.SetActive(false);
            EndPanel.SetActive(true);
            rewardMultiply = UnityEngine.Random.Range(1, 4);
            RewardMutiplyView.text = "X" + rewardMultiply;
            EndScoreView.text = "SCORE " + GameScore;


            if (playerData.MaxScore < GameScore)
            {
                playerData.MaxScore = GameScore;
            }
            PlayGames.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID",playerData.MaxScore);
            EndMaxScoreView.text = "BEST " + playerData.MaxScore;
            
            // The label shows the multiplied amount, but only GameGold is added here. The
            // multiplied amount is paid by RewardGold after a rewarded ad, on top of this.
            // Example: 10 gold with x3 adds 10 now and 30 after the ad.
            EndGoldView.text =  "+ " + (GameGold*rewardMultiply);
         
            amountRewardGold = GameGold;
            playerData.Gold += GameGold;
         
            // Runs under 4 gold keep the reward-ad button covered.
            if (GameGold < 4)
            {
                AdsButtonCover.SetActive(true);
            }
            


            // GetExp is sent before saving, so any level or stat changes it makes to the Character
            // are written by SavePlayerData.
            Player.SendMessage("GetExp", GameExp);
            NowGoldView.text = string.Empty + playerData.Gold;
            SavePlayerData();
            LoadPlayerData();

            // isBonusGame must be cleared so the next run gets its continue offer again.
            isBonusGame = false;
            GameReset();

            //기본 애드 보여주기

            if (!playerData.AdsRemoved)
            {
                unityAdsHelper.ShowNormalAd();
            }
        }

        
    }

    /// <summary>
    /// Adds one point to the named stat on the Character and spends one point. The save/load pair
    /// persists the stat and recomputes derived values. Any other type string still spends the
    /// point.
    /// </summary>
    public void StatUpClick(string type)
    {
        switch (type)
        {
            case "HP":
                Player.GetComponent<Character>().Hp++;
                break;
            case "STR":
                Player.GetComponent<Character>().STR++;
                break;
            case "DEX":
                Player.GetComponent<Character>().DEX++;
                break;
        }

        playerData.LeftStat--;
        SoundManager.instance.PlayClickStat();
        SavePlayerData();
        LoadPlayerData();
    }

    public void Credit()
    {

        SoundManager.instance.PlayMouseClick();
        if (CreditPanel.activeSelf)
        {
            CreditPanel.SetActive(false);
        }
        else
        {
            CreditPanel.SetActive(true);
        }
    }
    

    /// <summary>
    /// Opens the given URL with the platform handler.
    /// </summary>
    public void OpenLink(string url) //링크열기
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// The first call opens the quit panel. The second call, with it open, exits the application.
    /// </summary>
    public void Quit()
    {

        if (QuitPanel.activeSelf)
        {
            Application.Quit();
        }
        else
        {
            QuitPanel.SetActive(true);
        }
    }

    public void QuitOff()
    {
        QuitPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles between the ready panel and the shop, showing the 3D display zone only while the
    /// shop is open.
    /// </summary>
    public void Shop()
    {

        SoundManager.instance.PlayMouseClick();
        if (ShopPanel.activeSelf)
        {
            ReadyPanel.SetActive(true);
            ShopPanel.SetActive(false);
            DisplayZone.SetActive(false);
        }
        else
        {
            ShopPanel.SetActive(true);
            ReadyPanel.SetActive(false);
            DisplayZone.SetActive(true);
        }
    }

    //상점에서 아이템 선택

    public void SelectItem()
    {
        // Equips the weapon at the scroller position. SavePlayerData then records it as NowWeapon
        // from the Character.
        SoundManager.instance.PlayMouseClick();

        int currentLoc = scroller.GetCurrentItem();
        Player.SendMessage("RefreshWeapon", currentLoc);
        SavePlayerData();
        LoadPlayerData();

    }

    /// <summary>
    /// Ad-priced weapons with ads still owed start a rewarded ad (type 2) and a 5 s cool-down;
    /// unlocking happens in WeaponAdSuccess. Once the ad count has reached the price, or for
    /// ordinary weapons, the gold price is charged and the weapon is added.
    /// </summary>
    public void BuyItem()
    {
        //만약 소지한 Gold가 구매 금액 보다 많다면
        int currentLoc = scroller.GetCurrentItem();
        Weapon wp = new Weapon(currentLoc);
        if (wp.AdvertisementPrice > 0 && wp.AdvertisementPrice > playerData.AdvertisementCount[currentLoc])
        {
            StartCoroutine("AdsButtonCoolTime");
            SoundManager.instance.PlayMouseClick();
            unityAdsHelper.ShowRewardedAd(2);
        }
        else
        {
            if(wp.Price <= playerData.Gold)
            {
                SoundManager.instance.PlayMouseClick();
                MyOwnWeaponList.Add(wp);
                playerData.Gold -= wp.Price;
                SavePlayerData();
                LoadPlayerData();
            }
            else
            {
                Debug.Log("Gold가 부족합니다.");
            }
          
           
        }
        
    }
    /// <summary>
    /// Rewarded-ad callback for weapons. It counts one more watched ad for the weapon currently
    /// shown. When the count reaches AdvertisementPrice exactly, the weapon is owned; for example
    /// the third ad unlocks a price-3 weapon.
    /// </summary>
    public void WeaponAdSuccess()
    {
        int currentLoc = scroller.GetCurrentItem();

        Weapon wp = new Weapon(currentLoc);
        playerData.AdvertisementCount[currentLoc]++;
        Debug.Log("광고 카운트 : " + currentLoc +":"+playerData.AdvertisementCount[currentLoc]);
        if (wp.AdvertisementPrice == playerData.AdvertisementCount[currentLoc])
        {
            MyOwnWeaponList.Add(wp);
        }

        SavePlayerData();
        LoadPlayerData();
        Debug.Log(ShopPanel.activeSelf);
    }



    /// <summary>
    /// One spawn wave, then a 5 s wait before Update may start the next. Bosses spawn on a circle
    /// of radius 13 around the player and enemies on radius 14: x is random and z is ±sqrt(r² −
    /// x²). For example x = 5 gives z = ±12.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        spawnCall = true;
        
        // The post-decrement check spawns the first boss on the 8th wave (values 6 down to 0 pass,
        // -1 triggers). Resetting to 3 puts each later boss 5 waves apart.
        if (BossWaveCountDown-- < 0)
        {
            float genPosX = UnityEngine.Random.Range(-13f, 13f);
            int dir = (UnityEngine.Random.value < 0.5) ? -1 : 1;
            float genPosZ = dir * Mathf.Sqrt(169 - Mathf.Pow(genPosX, 2));

            Vector3 spawnPlace = new Vector3(Player.transform.position.x + genPosX, -4.1f,
                                             Player.transform.position.z + genPosZ);

            GenBoss = Instantiate(BossEnemy, spawnPlace, Quaternion.identity);
        
            BossWaveCountDown = 3;
        }
        

        // Between 1 and 3 regular enemies per wave, since the int maximum is exclusive.
        int eCount = UnityEngine.Random.Range(1, 4);
        for (int i = 0; i < eCount; i++)
        {
            float genPosX = UnityEngine.Random.Range(-14f, 14f);
            int dir = (UnityEngine.Random.value < 0.5) ? -1 : 1;
            float genPosZ = dir * Mathf.Sqrt(196 - Mathf.Pow(genPosX, 2));

            Vector3 spawnPlace = new Vector3(Player.transform.position.x+genPosX, -3,
                                     Player.transform.position.z+genPosZ);

            GenEnemy = Instantiate(Enemy, spawnPlace, Enemy.transform.rotation);
         
            // Enemies spawned while the player is vanished are blinded for 5, like the existing
            // ones.
            if (PlayerChar.cState == CharacterState.vanish)
            {
                GenEnemy.SendMessage("Blind", 5);
            }
        }

        yield return new WaitForSeconds(5f);

        spawnCall = false;
        
    }


    /// <summary>
    /// Raises StageLevel as soon as it starts, so play begins at stage 1. It then waits 11 s before
    /// Update can raise it again.
    /// </summary>
    IEnumerator StageCount()
    {
        StageCountCall = true;
        StageLevel++;
        Debug.Log("현재 스테이지:" + StageLevel);

        yield return new WaitForSeconds(11f);
        StageCountCall = false;
    }


    /// <summary>
    /// Sends Blind(5) to every object tagged Enemy. Bosses are not included.
    /// </summary>
    public void EnemysSetBlind()
    {
        GameObject[] Enemys = GameObject.FindGameObjectsWithTag("Enemy");
        for (int j = 0; j < Enemys.Length; j++)
        {
            Enemys[j].SendMessage("Blind", 5);
        }
        
    }

    public void OnDamaged()
    {
      
        StartCoroutine(DamagedUIAni());
    }
    /// <summary>
    /// Shakes the camera and tints the play panel for 0.15 s, then clears the tint to fully
    /// transparent.
    /// </summary>
    IEnumerator DamagedUIAni()
    {
        mainCamera.shake = 3f;
        Color DamageColor;
        ColorUtility.TryParseHtmlString("#FF000032", out DamageColor);
        PlayPanel.GetComponent<Image>().color = DamageColor;
        yield return new WaitForSeconds(0.15f);
        PlayPanel.GetComponent<Image>().color = new Color(255, 0, 0, 0);

    }
    public void OnCritical()
    {
        mainCamera.shake = 2f;
    }

    /// <summary>
    /// Parents a spawned object under the garbage collector transform so GameReset can destroy it
    /// along with the rest of the run.
    /// </summary>
    public void GarbegeInput(Transform grTr)
    {
        grTr.SetParent(garbageCollector);
    }


    /// <summary>
    /// Toggles pause. Time.timeScale 0 also freezes the WaitForSeconds in the spawn and stage
    /// coroutines.
    /// </summary>
    public void Pause()
    {
         SoundManager.instance.PlayMouseClick();
        if (PausePanel.activeSelf)
        {
            State = GameState.Play;
            PausePanel.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            State = GameState.Pause;
            Time.timeScale = 0;
            PausePanel.SetActive(true);
            
        }
        
    }
    public void Info()
    {
        SoundManager.instance.PlayMouseClick();
        if (InfoPanel.activeSelf)
        {
            InfoPanel.SetActive(false);
        }
        else
        {
            InfoPanel.SetActive(true);
        }
    }



    /// <summary>
    /// Toggles the ad tower panel, pausing the game while it is open. Closing it re-arms the tower
    /// trigger after 5 s.
    /// </summary>
    public void InGameAdvUI()
    {
        SoundManager.instance.PlayMouseClick();
        if (AdvPanel.activeSelf)
        {
            State = GameState.Play;
            AdvPanel.SetActive(false);
            Time.timeScale = 1;
            towerTr.GetComponent<AdvTower>().EnableTriggerAfter(5f);
        }
        else
        {
            State = GameState.Pause;
            Time.timeScale = 0;
            AdvPanel.SetActive(true);

        }
    }

    /// <summary>
    /// Tower ad reward: blinds current enemies, spawns a pet that follows the player and lives
    /// under the garbage collector, closes the panel, and turns off the tower trigger.
    /// </summary>
    public void TowerAdSuccess()
    {
        EnemysSetBlind();


        GameObject pet = Instantiate(petPig, towerTr.position, Quaternion.identity);
        pet.GetComponent<Pet>().Init(Player.transform);
        GarbegeInput(pet.transform);

        hasPet = true;
        InGameAdvUI();
        towerTr.GetComponent<AdvTower>().DisableTrigger();
    }

    /// <summary>
    /// Continue after the first death. Score and gold are saved before GameReset zeroes them, then
    /// restored, so only the stage, enemies and player state restart.
    /// </summary>
    public void BonusPlay()
    {
        isBonusGame = true;

        int rewardGold = GameGold;
        int rewardScore = GameScore;

        BeforEndPanel.SetActive(false);
        GameReset();

        GameScore = rewardScore;
        GameGold = rewardGold;
        State = GameState.Play;

        
    }

    /// <summary>
    /// Clears everything belonging to a run. StopAllCoroutines also ends running cool-down and
    /// damage-tint coroutines, so the guard flags must be cleared here or spawning and staging
    /// would never restart.
    /// </summary>
    public void GameReset()
    {
        pauseButton.enabled = true;
      

        Joystick.SetActive(true);
        Player.GetComponent<Character>().AttackRange.SetActive(true);
        Player.GetComponent<Character>().DamagedRange.SetActive(true);
        
        PlayPanel.GetComponent<Image>().color = new Color(255, 0, 0, 0);
        StageLevel = 0;
        StopAllCoroutines();
        spawnCall = false;
        StageCountCall = false;
        BossWaveCountDown = 6;
        GameScore = 0;
        GameGold = 0;
        GameExp = 0;

        towerTr.GetComponent<AdvTower>().EnableTriggerAfter(0);
        hasPet = false;

        Player.SendMessage("RefreshData");


        GameObject[] GoEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < GoEnemy.Length; i++)
        {
            Destroy(GoEnemy[i]);
        }

        GoEnemy = GameObject.FindGameObjectsWithTag("BossEnemy");
        for (int i = 0; i < GoEnemy.Length; i++)
        {
            Destroy(GoEnemy[i]);
        }


        GoEnemy = GameObject.FindGameObjectsWithTag("Missle");
        for (int i = 0; i < GoEnemy.Length; i++)
        {
            Destroy(GoEnemy[i]);
        }

        GoEnemy = GameObject.FindGameObjectsWithTag("Item");
        for (int i = 0; i < GoEnemy.Length; i++)
        {
            // Item objects are destroyed through their parent, the root of the item prefab.
            Destroy(GoEnemy[i].transform.parent.gameObject);
        }

        // The child count is read first. Destroy only takes effect at frame end, so GetChild(i)
        // indices stay valid throughout the loop.
        int childcount = garbageCollector.childCount;
        for (int i = 0; i < childcount; i++)
        {
            Destroy(garbageCollector.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Only Day is handled. It sets the sky-blue camera background and starts the game music.
    /// </summary>
    public void SetGameEnvironment(GameEnvironment Env)
    {
        gameEnvironment = Env;
        switch (gameEnvironment)
        {
            case GameEnvironment.Day:
                mainCamera.GetComponent<Camera>().backgroundColor =new Color(0.64f, 0.854f,1f);
              
                BGMManager.instance.PlayGameBGM();
                break;
        }

    }

    /// <summary>
    /// Covers the ad buy button for 5 s after an ad purchase starts. The Ready branch of Update
    /// reads the flag.
    /// </summary>
    IEnumerator AdsButtonCoolTime()
    {
        adsCoolTime = true;
        yield return new WaitForSeconds(5f);
        adsCoolTime = false;
    }

    public void ShowLeaderboard()
    {
        PlayGames.ShowLeaderboardUI();
    }

    /// <summary>
    /// Gold reward-ad callback. It pays the run's gold times the multiplier in addition to what End
    /// already added, and covers the button so it can't be claimed again from this panel.
    /// </summary>
    public void RewardGold()
    {

        GoldParty.SetActive(true);
        AdsButtonCover.SetActive(true);
        amountRewardGold = amountRewardGold * rewardMultiply;
        playerData.Gold = playerData.Gold + amountRewardGold;
        Debug.Log(amountRewardGold + "획득");
        SavePlayerData();
        LoadPlayerData();
        NowGoldView.text = string.Empty + playerData.Gold;
    }

    /// <summary>
    /// Covers the button before showing rewarded ad type 1, so it can't be pressed twice while the
    /// ad runs.
    /// </summary>
    public void GoldRewardAds()
    {
        AdsButtonCover.SetActive(true);
        unityAdsHelper.ShowRewardedAd(1);
    }
    
    /// <summary>
    /// Opening the purchase panel disables and unoutlines the no-ads button once ads are removed.
    /// </summary>
    public void IAP()
    {
        SoundManager.instance.PlayMouseClick();
        if (IAPPanel.activeSelf)
        {
            IAPPanel.SetActive(false);
        }
        else
        {
            IAPPanel.SetActive(true);
            if (playerData.AdsRemoved)
            {
                NoAdsBuyButton.GetComponent<Button>().interactable = false;
                NoAdsBuyButton.GetComponentInChildren<Outline>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Purchase callback: resets stats, then closes the purchase panel through the IAP toggle.
    /// </summary>
    public void SuccessResetStat()
    {
        ResetStat();
        Debug.Log("스텟초기화 구매 완료");
        IAP();
    }
    /// <summary>
    /// Purchase callback: adds 1000 gold, saves, closes the purchase panel, and plays the gold
    /// effect.
    /// </summary>
    public void SuccessBuy1_09Dollar()
    {
        playerData.Gold += 1000;
        SavePlayerData();
        LoadPlayerData();
        Debug.Log("1.09달러 구매 완료");

        IAP();
        GoldParty.SetActive(true);
    }

    /// <summary>
    /// Purchase callback: sets AdsRemoved, which End checks before showing its normal ad.
    /// </summary>
    public void SuccessNoAds()
    {
        playerData.AdsRemoved = true;
        SavePlayerData();
        LoadPlayerData();
        Debug.Log("광고 제거 완료");
        IAP();
      
    }

    /// <summary>
    /// Returns each stat to 1 and refunds points as 1 + 3 per level above 1. For example, level 5
    /// gives 13 points. The save copies the reset stats from the Character into playerData.
    /// </summary>
    private void ResetStat()
    {
        PlayerChar.STR = 1;
        PlayerChar.Hp = 1;
        PlayerChar.DEX = 1;

        playerData.LeftStat = 1 + ((playerData.Lv-1) * 3);
        SavePlayerData();
        LoadPlayerData();
    }

    private void SuccessIAPRestore()
    {

    }


}
