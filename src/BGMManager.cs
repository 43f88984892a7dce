/*
 * Plays background music on one AudioSource through a static instance. That instance is set in
 * Start, so it is null before then. Each Play method swaps the clip and starts it only while
 * Environment.playerData.MusicOn is set. FixedUpdate mirrors the flag onto the mute mark.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public static BGMManager instance;

    public AudioClip ready, ingame, night;
    AudioSource myAudio;
    public GameObject disAbleMark;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        myAudio = gameObject.GetComponent<AudioSource>();
        // With music off, nothing starts here until MusicMute turns music back on.
        PlayReadyBGM();
    }
    private void FixedUpdate()
    {
        if (Environment.playerData.MusicOn)
        {
            disAbleMark.SetActive(false);
        }
        else 
        {
            disAbleMark.SetActive(true);
        }
    }

    public void PlayReadyBGM()
    {
        if (Environment.playerData.MusicOn)
        {
            myAudio.clip = ready;
            myAudio.Play();
        }
    }
    public void PlayGameBGM()
    {
        if (Environment.playerData.MusicOn)
        {
            myAudio.clip = ingame;
            myAudio.Play();
        }
    }
    public void PlayNightBGM()
    {
        if (Environment.playerData.MusicOn)
        {
            myAudio.clip = night;
            myAudio.Play();
        }
    }
    public void StopBGM()
    {
        myAudio.Stop();
    }

    /// <summary>
    /// Toggles music: muting stops playback, and unmuting always resumes with the in-game track,
    /// whatever was playing before.
    /// </summary>
    public void MusicMute()
    {
        if (Environment.playerData.MusicOn)
        {
            myAudio.Stop();
            disAbleMark.SetActive(true);
            Environment.playerData.MusicOn = false;
        }
        else
        {
            disAbleMark.SetActive(false);
            Environment.playerData.MusicOn = true;
            PlayGameBGM();
        }
    }
}
