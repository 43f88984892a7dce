/*
 * Serializable record of the player's progress, stats, gold, sound settings and weapons.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    public bool AdsRemoved = false;
    public int EXP;
    public int MaxScore;
    public int LeftStat;

    public int Lv = 1;
    public int HP = 1;
    public int STR = 1;
    public int DEX = 1;
    public int Gold;

    public bool SoundOn = true;
    public bool MusicOn = true;

    public List<int> MyWeaponList = new List<int>();

    public int NowWeapon;
    public int WeaponListSize;

    public int[] AdvertisementCount;
    /// <summary>
    /// The constructor allocates 501 advertisement counters, all starting at zero, and an empty
    /// weapon list.
    /// </summary>
    public PlayerData()
    {
        MyWeaponList = new List<int>();
        AdvertisementCount = new int[501];
    }
}
