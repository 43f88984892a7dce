/*
 * Plays sound effects through a static instance. Each Play method checks
 * Environment.playerData.SoundOn and, if set, fires a clip with PlayOneShot on one AudioSource.
 * Most pickup, damage and UI sounds call Stop first, which cuts off any one-shot still playing on
 * that source. Slime, slash and baseball sounds skip Stop and can overlap. SoundMute flips the
 * flag and the mute mark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this for the first instance only; a later copy still plays through its own source
    /// but is not reachable here.
    /// </summary>
    public static SoundManager instance;

    public AudioClip slimeAttack, slimeDie, slimeShriek, swordSlash, getGold, getHeal, getHide, getReverse, getDamaged, clickStat, mouseClick, baseballHit, fire, gameOver;
    AudioSource myAudio;
    public GameObject disAbleMark;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        myAudio = gameObject.GetComponent<AudioSource>();
    }
    /// <summary>
    /// Re-syncs the mute mark every physics step, so a change to SoundOn made elsewhere shows
    /// without SoundMute.
    /// </summary>
    private void FixedUpdate()
    {
        if (Environment.playerData.SoundOn)
        {
            disAbleMark.SetActive(false);
        }
        else
        {
            disAbleMark.SetActive(true);
        }
    }
    public void PlaySlimeAttack()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.PlayOneShot(slimeAttack);
        }
    }
    /// <summary>
    /// Two clips start at once and, with no Stop, layer over each other and over sounds already
    /// playing.
    /// </summary>
    public void PlaySlimeDie()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.PlayOneShot(slimeDie);
            myAudio.PlayOneShot(slimeShriek);
        }
    }
    public void PlaySlash()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.PlayOneShot(swordSlash);
        }
    }
    public void PlayGetGold()
    {
        if (Environment.playerData.SoundOn)
        {
            // Stop ends every one-shot on this source, so rapid pickups restart the sound instead
            // of stacking.
            myAudio.Stop();
            myAudio.PlayOneShot(getGold);
        }
    }
    public void PlayGoldParty()
    {
        if (Environment.playerData.SoundOn)
        {
            StartCoroutine(GoldParty());
        }
    }
    IEnumerator GoldParty()
    {
        // SoundOn is read once, so muting mid-burst does not stop the rest. Ten starts 0.1 s apart
        // span about 0.9 s and overlap.
        if (Environment.playerData.SoundOn)
        {
            for (int i = 0; i < 10; i++)
            {
                myAudio.PlayOneShot(getGold);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    public void PlayGetHeal()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(getHeal);
        }
    }
    public void PlayGetHide()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(getHide);
        }
    }
    public void PlayGetReverse()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(getReverse);
        }
    }
    public void PlayDamaged()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(getDamaged);
        }
    }
    public void PlayClickStat()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(clickStat);
        }
    }
    public void PlayMouseClick()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(mouseClick);
        }
    }
    public void PlayFire()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(fire);
        }
    }

    public void PlayGameOver()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.Stop();
            myAudio.PlayOneShot(gameOver);
        }
    }

    /// <summary>
    /// Only flips the flag and the mark; sounds already playing finish.
    /// </summary>
    public void SoundMute()
    {
        if (Environment.playerData.SoundOn)
        {
            disAbleMark.SetActive(true);
            Environment.playerData.SoundOn = false;
        }
        else
        {
            disAbleMark.SetActive(false);
            Environment.playerData.SoundOn = true;
        }
    }
    public void PlayBaseballHit()
    {
        if (Environment.playerData.SoundOn)
        {
            myAudio.PlayOneShot(baseballHit);
        }
    }

}
