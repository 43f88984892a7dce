/*
 * Builds a weapon's fixed stats from a numeric ID. The constructor's switch fills in the name,
 * prices, max-HP bonus, STR, DEX, skill and skill delay. An ID with no case keeps the field
 * defaults: empty name, zero stats, no skill and a delay of 700. ToString turns the positive
 * bonuses and the skill into display lines, and GetSkill exposes the private skill. WeaponObject
 * reads delayConst and advances skillTimer each frame to time skill casts.
 */
using UnityEngine;

public class Weapon
{
    /// <summary>
    /// ID starts at -1 but the constructor always overwrites it. Each case sets either Price or
    /// AdvertisementPrice and leaves the other at 0; cases 3, 7, 11, 12 and 13 use
    /// AdvertisementPrice.
    /// </summary>
    public int ID = -1, AdvertisementPrice = 0, Price=0, PlusHealth, STR, DEX;
    /// <summary>
    /// Private, so callers read it through GetSkill; it defaults to Skill.None because None is the
    /// enum's first member.
    /// </summary>
    private Skill skill;
    /// <summary>
    /// Frame counter advanced by WeaponObject.Update; the skill fires once it exceeds delayConst.
    /// </summary>
    public float skillTimer;
    /// <summary>
    /// Counted frames between skill casts; cases without their own value keep 700. WeaponObject
    /// tests skillTimer++ &gt; delayConst, so a delay of 80 fires on the 82nd frame (old values 0
    /// to 81).
    /// </summary>
    public float delayConst = 700;
    public string wName = string.Empty;

    public Weapon(int id)
    {
        this.ID = id;
        // Cases 0 to 14 are defined; any other ID matches nothing and keeps every default.
        switch (this.ID)
        {
            case 0: //기본
                {
                    // 기본무기
                    this.wName = "Basic Sword";
                    this.Price = 0;
                    this.PlusHealth = 0;
                    this.STR = 0;
                    this.DEX = 0;

                    this.skill = Skill.None;
                    break;
                }
            case 1: // 회복 검
                {
                    this.wName = "Healing Sword";
                    this.Price = 800;
                    this.PlusHealth = 90;
                    this.STR = 0;
                    this.DEX = 0;

                    this.skill = Skill.Healing;

                    // The healing skill waits 800 frames instead of the default 700.
                    this.delayConst = 800;
                    break;
                }
            case 2:
                {
                    // 진검
                    this.wName = "Great Sword";
                    this.Price = 100;
                    this.PlusHealth = 0;
                    this.STR = 1;
                    this.DEX = 0;

                    this.skill = Skill.None;
                    break;
                }
            case 3:
                {
                    // 유령 검
                    this.wName = "Ghost Sword";
                    this.AdvertisementPrice = 2;
                    this.PlusHealth = 0;
                    this.STR = 1;
                    this.DEX = 1;

                    this.skill = Skill.None;
                    break;
                }
            case 4:
                {
                    this.wName = "Thunder Sword";
                    this.Price = 200;
                    this.PlusHealth = 50;
                    this.STR = 0;
                    this.DEX = 2;

                    this.skill = Skill.None;
                    break;
                }
            case 5:
                {
                    this.wName = "Demi-God";
                    this.Price = 1500;
                    this.PlusHealth = 100;
                    this.STR = 2;
                    this.DEX = 5;

                    this.skill = Skill.Energy_Ball;
                    // This is the shortest delay of all the cases, so Energy_Ball casts more often
                    // than any other skill.
                    this.delayConst = 80;
                    break;
                }
            case 6:
                {
                    // espado
                    this.wName = "Espado";
                    this.Price = 2000;
                    this.PlusHealth = 0;
                    this.STR = 0;
                    this.DEX = 1;

                    this.skill = Skill.Wind_Slash;
                    this.delayConst = 140;
                    break;
                }
            case 7:
                {
                    // 지옥의 불길
                    this.wName = "Hell Breath";
                    this.AdvertisementPrice = 5;
                    this.PlusHealth = 0;
                    this.STR = 1;
                    this.DEX = 1;

                    this.skill = Skill.Hell_Fire;
                    this.delayConst = 220;
                    break;
                }
            case 8:
                {
                    this.wName = "Sunset";
                    this.Price = 2200;
                    this.PlusHealth = 0;
                    this.STR = 7;
                    this.DEX = 0;

                    // STR 7 pairs with a 370-frame delay; only Broken M16 has a higher STR, and it
                    // has no skill.
                    this.skill = Skill.Fire_Explosion;
                    this.delayConst = 370;
                    break;
                }
            case 9:
                {
                    this.wName = "It";
                    this.Price = 3000;
                    this.PlusHealth = 150;
                    this.STR = 3;
                    this.DEX = 3;

                    this.skill = Skill.Gods_Blade;
                    this.delayConst = 700;
                    break;
                }
            case 10:    //파이프
                {
                    this.wName = "Pipe";
                    this.Price = 50;
                    this.PlusHealth = 20;
                    this.STR = 0;
                    this.DEX = 0;
                    this.skill = Skill.None;
                    break;
                }
            case 11:
                {
                    this.wName = "Plastic Broom";
                    this.AdvertisementPrice = 3;
                    this.PlusHealth = 30;
                    this.STR = 0;
                    this.DEX = 7;
                    this.skill = Skill.None;

                    break;
                }
            case 12:    //M16
                {
                    this.wName = "Broken M16";
                    this.AdvertisementPrice = 4;
                    this.PlusHealth = 120;
                    this.STR = 8;
                    this.DEX = 5;
                    this.skill = Skill.None;
                    break;
                }
            case 13:
                {
                    this.wName = "Baseball Bat";
                    this.AdvertisementPrice = 5;
                    this.PlusHealth = 20;
                    this.STR = 0;
                    this.DEX = 5;
                    this.skill = Skill.Baseball;
                    this.delayConst = 300;
                    break;
                }
            case 14:
                {
                    this.wName = "Frying Pan";
                    this.Price = 1100;
                    this.PlusHealth = 50;
                    this.STR = 1;
                    this.DEX = 3;
                    this.skill = Skill.Fried_Egg;
                    this.delayConst = 700;

                    break;
                }
        }
    }

    public override string ToString()
    {
        // Each positive stat adds one line. For case 0 every check fails, so the result is an
        // empty string.
        string result = string.Empty;
        if (PlusHealth > 0)
            result += "MAX HP + " + PlusHealth + "\n";
        if (STR > 0)
            result += "STR + " + STR + "\n" ;
        if (DEX > 0)
            result += "DEX + " + DEX + "\n";
        // Skill.None is 0, so any other skill passes and is printed by its enum name. For example,
        // the Healing Sword yields "MAX HP + 90" and then "Healing", each followed by a newline.
        if(this.skill>0)
            result += skill + "\n";
        return result;
    }

    /// <summary>
    /// WeaponObject uses this to pick the spawn offset and to decide whether to heal.
    /// </summary>
    public Skill GetSkill()
    {
        return this.skill;
    }
}
