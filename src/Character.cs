/*
 * Player character: it holds stats, health, the current weapon and status effects, and turns them
 * into damage dealt and taken. CalCharInfo derives MaxHealth and Power from level, stats and
 * NowWeapon, so RefreshWeapon must have set NowWeapon first. GetHit subtracts damage, then flashes
 * red or dies, and starts a 4 s hurtbox shutdown. Items arrive by name through GetItem, which
 * feeds the heal pool ticked in FixedUpdate, starts the Vanish state that makes the next
 * PlayerPower a critical, or starts timed Reverse controls. EXP thresholds for each level come
 * from one table, written out in both RefreshData and RefreshLeftEXP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Only Vanish sets vanish; VanishOff checks it to tell a vanish apart from the invincibility
    /// after a hit.
    /// </summary>
    public CharacterState cState = CharacterState.idle;
    public float Speed = 1f;
    public float rotSpeed = 180f;

    public GameObject AttackRange;
    public GameObject DamagedRange;
   
    public GameObject Ghost;
    public GameObject CriticalIcon;
    public Material material;

    public ParticleSystem _healEffect;
    public ParticleSystem _blackSmoke;
    public Image SkillGaugeImage;
    private Environment environment;
    public int MaxHealth = 1;
    public int Health = 1;
    public int Hp = 1;
    public int STR = 1;
    public int DEX = 1;
    /// <summary>
    /// EXP needed for the next level at the current Lv, filled from the level table in RefreshData
    /// and after each level-up.
    /// </summary>
    public int EXPleft;

    private int healDelay = 50;

    Color DamagedColor = new Color(1, 0, 0, 0.2f);
    Color DeadColor = new Color(0, 0.4f, 1, 0.7f);

    public int Power;

    /// <summary>
    /// Heal still owed from the current pool; deltaHeal is what each tick adds.
    /// </summary>
    private int amountPlus;
    private int deltaHeal;
    IEnumerator DmgCoroutine;
    public Weapon NowWeapon;

    public GameObject SpiderWebObject;
    public GameObject DizzyEffect;

    /// <summary>
    /// When true, the next PlayerPower call is a critical; a lucky roll or Vanish sets it, and it
    /// is cleared when spent or when Vanish ends.
    /// </summary>
    bool CriticalReady;
    /// <summary>
    /// Must run before Start, because RefreshData calls environment. It also primes DmgCoroutine so
    /// Dead can stop it even before any hit.
    /// </summary>
    public void Init(Environment env)
    {
        environment = env;
        cState = CharacterState.idle;
        material.color = Color.white;
        Ghost.SetActive(false);
        DmgCoroutine = Damaged();
    }
    private void Start()
    {
        RefreshData();
    }
    private void Update()
    {
        // Fraction of the weapon's skill cooldown that has elapsed, shown on the gauge.
        SkillGaugeImage.fillAmount = NowWeapon.skillTimer / NowWeapon.delayConst;
    }

    private void FixedUpdate()
    {
        if (amountPlus > 0)
        {
            // Post-decrement compares the old value, so starting from 50 a tick fires on the 52nd
            // FixedUpdate, then the delay resets.
            if (healDelay-- < 0)
            {
                // Example: a Hpdrink at MaxHealth 100 gives a pool of 50 and 10 per tick, so five
                // ticks, each clamped at MaxHealth.
                Health += deltaHeal;
                if (Health > MaxHealth)
                    Health = MaxHealth;
                amountPlus -= deltaHeal;
                healDelay = 50;
            }
        }
    }

    /// <summary>
    /// Every hit, fatal or not, starts Invincibility and calls environment.OnDamaged. A non-fatal
    /// hit stores a fresh flash in DmgCoroutine so Dead or Hide can stop it.
    /// </summary>
    public void GetHit(int Amount)
    {
        Health -= Amount;
        if (Health <= 0)
        {
            Dead();
        }
        else
        {
            DmgCoroutine = Damaged();
            StartCoroutine(DmgCoroutine);
        }
        StartCoroutine(Invincibility());
        environment.OnDamaged();
    }

    public void Dead()
    {
        Health = 0;

        // Stops the flash, which sets the color to white, so the dead tint set below stays.
        StopCoroutine(DmgCoroutine);
        environment.State = GameState.BeforeEnd;
        Debug.Log("죽음..");
        Ghost.SetActive(true);
        material.color = DeadColor;
    }

    public DamageInfo PlayerPower()
    {
        // Crit roll: ran runs from 0 to 10 in steps of 0.1 over 101 values. With DEX plus weapon
        // DEX of 7, the threshold is 0.1 + 1.14 = 1.24, so rolls 0 to 12 crit, about 13 percent.
        float extraCritical = (DEX + NowWeapon.DEX) * 0.02f;
        extraCritical += 1;
        int random = Random.Range(0, 101);
        float ran = random * 0.1f;
        if (ran < 0.1f + extraCritical)
        {
            CriticalReady = true;
        }
        if (CriticalReady)
        {
            environment.OnCritical();
            CriticalReady = false;
            VanishOff();
            // Float Range includes both ends. Example: Power 100 hits 270 to 330 on a crit, 90 to
            // 110 otherwise, truncated to int.
            return new DamageInfo(true, (int)Random.Range(Power * 2.7f, Power * 3.3f));
        }
        else
        {
            return new DamageInfo(false, (int)Random.Range(Power * 0.9f, Power * 1.1f));
        }

    }

    public void SkillOn(string type)
    {
        switch (type)
        {
            case "":
                break;
        }
    }

    /// <summary>
    /// Ten red and white cycles of 0.2 s each, with the last white wait skipped, last 3.8 s and end
    /// inside the 4 s Invincibility window.
    /// </summary>
    IEnumerator Damaged()
    {
        for (int i = 0; i < 10; i++)
        {
            material.color = DamagedColor;
            yield return new WaitForSeconds(0.2f);
            material.color = Color.white;
            if (i < 9)
                yield return new WaitForSeconds(0.2f);
        }
    }
    IEnumerator Invincibility()
    {
        // Turning off the hurtbox collider stops triggers, so no hit lands for 4 s.
        DamagedRange.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(4f);
        DamagedRange.GetComponent<BoxCollider>().enabled = true;
    }
    void RefreshData()
    {
        transform.rotation = new Quaternion(0, 180, 0, 1);
        transform.position = new Vector3(0, 0, 0);
        material.color = Color.white;
        Ghost.SetActive(false);
        // Loads saved data before the level table below reads Environment.playerData.Lv.
        environment.LoadPlayerData();
        // SendMessage reaches every component on this GameObject that has a ResetSpeed method.
        gameObject.SendMessage("ResetSpeed");
        // Levels up to 4 need 2^(Lv+1), that is 4, 8, 16 and 32, and Lv 5 also needs 32. Lv 6 to 8
        // need 64, and the steps climb to 7000 above Lv 23.
        if (Environment.playerData.Lv > 23)
            EXPleft = 7000;
        else if (Environment.playerData.Lv > 20)
            EXPleft = 4096;
        else if (Environment.playerData.Lv > 16)
            EXPleft = 2048;
        else if (Environment.playerData.Lv > 14)
            EXPleft = 1024;
        else if (Environment.playerData.Lv > 13)
            EXPleft = 512;
        else if (Environment.playerData.Lv > 12)
            EXPleft = 256;
        else if (Environment.playerData.Lv > 8)
            EXPleft = 128;
        else if (Environment.playerData.Lv > 5)
            EXPleft = 64;
        else if (Environment.playerData.Lv > 4)
            EXPleft = 32;
        else
            EXPleft = (int)Mathf.Pow(2, (Environment.playerData.Lv + 1));
    }

    /// <summary>
    /// Reads NowWeapon, so it must be set before this call.
    /// </summary>
    public void CalCharInfo(int Lv, int H, int S, int D)
    {
        Debug.Log("확인 레벨" + Lv);
        STR = S;
        Hp = H;
        DEX = D;
        // Example: Lv 15, H 3, S 5, weapon STR 2 and PlusHealth 0 give MaxHealth 75 + 48 = 123 and
        // Power 150 + 7 * (int)2.5 = 164.
        MaxHealth = (5 * Lv + H * 16) + NowWeapon.PlusHealth;
        Health = MaxHealth;
        Power = 10 * Lv + (STR + NowWeapon.STR) * (int)(0.1f * Lv + 1);

    }

    void SetReadyPosition()
    {
        transform.rotation = new Quaternion(0, 180, 0, 1);
        transform.position = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Same thresholds as the table in RefreshData, returned instead of stored; the two tables have
    /// to stay matched.
    /// </summary>
    int RefreshLeftEXP()
    {
        if (Environment.playerData.Lv > 23)
            return 7000;
        else if (Environment.playerData.Lv > 20)
            return 4096;
        else if (Environment.playerData.Lv > 16)
            return 2048;
        else if (Environment.playerData.Lv > 14)
            return 1024;
        else if (Environment.playerData.Lv > 13)
            return 512;
        else if (Environment.playerData.Lv > 12)
            return 256;
        else if (Environment.playerData.Lv > 8)
            return 128;
        else if (Environment.playerData.Lv > 5)
            return 64;
        else if (Environment.playerData.Lv > 4)
            return 32;

        return (int)Mathf.Pow(2, (Environment.playerData.Lv + 1));
    }

    /// <summary>
    /// Shows only the weapon whose ID matches. If none matches, NowWeapon keeps its old value; if
    /// several match, the last one wins.
    /// </summary>
    public void RefreshWeapon(int DBweapon)
    {
        foreach (GameObject weapon in environment.WeaponList)
        {
            if (weapon.GetComponent<WeaponObject>().ID == DBweapon)
            {
                weapon.SetActive(true);
                NowWeapon = weapon.GetComponent<WeaponObject>().weapon;
            }
            else
                weapon.SetActive(false);
        }
    }
    public void GetExp(int e)
    {
        // Lv 25 is the cap; at or above it no EXP is added.
        if (Environment.playerData.Lv < 25)
        {
            Environment.playerData.EXP += e;
            // At most one level per call: Lv 3 needs 16, so EXP 10 plus 9 gives Lv 4, EXP 3 and
            // EXPleft 32. A surplus above the new threshold waits for the next call.
            if (Environment.playerData.EXP >= EXPleft)
            {
                Environment.playerData.Lv++;
                Environment.playerData.LeftStat += 3;
                Environment.playerData.EXP -= EXPleft;
                EXPleft = RefreshLeftEXP();
                environment.SavePlayerData();
            }
        }
    }
    /// <summary>
    /// Item names come by SendMessage from pickups and must equal a case label exactly; any other
    /// name does nothing.
    /// </summary>
    void GetItem(string name)
    {
        switch (name)
        {
            case "Hpdrink":
                // Half of MaxHealth, paid out in 20 percent slices by FixedUpdate; this replaces
                // any heal still pending.
                amountPlus = (int)(MaxHealth * 0.5f);
                deltaHeal = (int)(amountPlus * 0.2f);
                SoundManager.instance.PlayGetHeal();
                _healEffect.Play();
                break;

            case "Hide":
                // Stops the hit flash, which would otherwise keep resetting the color that Vanish
                // tints.
                if (DmgCoroutine != null)
                    StopCoroutine(DmgCoroutine);
                Vanish();
                SoundManager.instance.PlayGetHide();
                _blackSmoke.Play();
                break;
            case "Reverse":
                // Reverse is delivered by message to ThirdPersonUserControl; RevRecover undoes it
                // and the dizzy effect after 4 s.
                GetComponent<ThirdPersonUserControl>().SendMessage("Reverse");
                DizzyEffect.SetActive(true);
                SoundManager.instance.PlayGetReverse();
                Invoke("RevRecover", 4f);
                break;
            case "Spiderweb":
                // Spawned at the player's position with the prefab's own rotation.
                Instantiate(SpiderWebObject, transform.position, SpiderWebObject.transform.rotation);
                break;
        }
    }
    /// <summary>
    /// Replaces, rather than adds to, any heal still pending.
    /// </summary>
    public void GetHeal(int AmountPlus)
    {
        amountPlus = AmountPlus;
        deltaHeal = (int)(amountPlus * 0.2f);
    }
    void Vanish()
    {
        // Ends in 5 s unless a critical from PlayerPower calls VanishOff first.
        Invoke("VanishOff", 5f);
        environment.EnemysSetBlind();
        cState = CharacterState.vanish;
        CriticalIcon.SetActive(true);
        material.color = DamagedColor;
        DamagedRange.GetComponent<BoxCollider>().enabled = false;
        // Guarantees the next PlayerPower is a critical while the vanish lasts.
        CriticalReady = true;
        
    }
    void VanishOff()
    {
        // Only a Vanish in force is ended; otherwise the hurtbox may be off for a hit's invincibility.
        if (cState != CharacterState.vanish)
            return;
        CriticalReady = false;
        material.color = Color.white;
        DamagedRange.GetComponent<BoxCollider>().enabled = true;
        cState = CharacterState.idle;
        CriticalIcon.SetActive(false);
    }
    void RevRecover()
    {
        DizzyEffect.SetActive(false);
       GetComponent<ThirdPersonUserControl>().SendMessage("ReverseRecover");
    }
    void Alive()
    {
        environment.Joystick.SetActive(true);
        AttackRange.SetActive(true);
    }
    void GameEnd()
    {
        environment.End();
    }
}
