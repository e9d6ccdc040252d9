/*
 * Keeps one background-music player alive across scene loads, driving the AudioSource on its own
 * object. Callers use the static instance: ChangeBgm selects one of three clips by name, and
 * StartBgm plays the clip at the volume read in Awake. StopBgm or the fade saves the playback
 * position, and RestartBgm resumes from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first object to wake; a later copy destroys its own GameObject and leaves this
    /// unchanged.
    /// </summary>
    public static AudioManager instance;
    public AudioClip bgm01;
    public AudioClip bgm02;
    public AudioClip bgm03;
    private AudioSource audioSource;
    private float time;
    private float volume;
    private bool isFade;
    private float default_volume;
    private bool isPlay;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else if (instance == null)
        {
            instance = this;
        }
        audioSource = GetComponent<AudioSource>();
        default_volume = audioSource.volume; // 通常のボリュームを取得
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start()
    {
        audioSource.clip = bgm01;
    }
    // こんなbgmをセットしたい、という外部関数
    public void ChangeBgm(string name)
    {
        // Matching is against the clips' asset names; a name that matches none leaves the current
        // clip in place.
        if (name == bgm01.name)
        {
            audioSource.clip = bgm01;
        }
        else if (name == bgm02.name)
        {
            audioSource.clip = bgm02;
        }
        else if (name == bgm03.name)
        {
            audioSource.clip = bgm03;
        }
    }
    public void StartBgm()
    {
        // A fade still running from StopFadeBgm would lower and stop this music.
        StopAllCoroutines();
        audioSource.volume = default_volume;
        audioSource.Play();
        isPlay = true;
    }
    public void StopBgm()
    {
        time = audioSource.time;
        audioSource.Stop();
        isPlay = false;
    }

    public void StopFadeBgm()
    {
        StartCoroutine(Fadeout());
    }
    public void RestartBgm(string name)
    {
        ChangeBgm(name);
        // The saved position is applied before StartBgm so playback resumes where the last stop or
        // fade left it; with neither it is 0.
        audioSource.time = time;
        StartBgm();
    }
    public void AudioManagerDestory()
    {
        Destroy(gameObject);
    }

    public bool Played()
    {
        return isPlay;
    }

    IEnumerator Fadeout()
    {
        volume = default_volume;
        isFade = true;
        // Drops 0.005 per frame, so a starting volume of 1 reaches zero after 200 frames.
        while (volume > 0f)
        {
            audioSource.volume = volume / 1f;
            yield return null;
            volume -= 0.005f;
        }

        audioSource.volume = 0;
        time = audioSource.time;
        StopBgm();
        isFade = false;

    }
}
