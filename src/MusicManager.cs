/*
 * Holds the music and ambient sources, picks their clips from enum selections, and fades mixer
 * snapshots to bring music in or out. Start assigns the forest clips to both sources without
 * playing them. PlayMusic starts the assigned clip after a delay and starts a coroutine that calls
 * PlayMusic again one minute after the clip's length has passed, so music repeats with a pause
 * between plays. StopMusic and StopMusicSource end that loop by stopping all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    public enum MusicType
    {
        Forest,
        Mechanical,
        Town
    }


    public enum AmbientType { 
        Forest,
    }

    [Header("Sources")]
    public AudioSource musicSource;
    public AudioSource ambientSource;
    [Header("Snapshots")]
    public AudioMixerSnapshot normalVolumeMix;
    public AudioMixerSnapshot quietMusicMix;
    public AudioMixerSnapshot quietAllMix;

    [Header("Clips")]
    public AudioClip Music_Forest;
    public AudioClip Music_Mechanical;
    public AudioClip Music_Town;

    public AudioClip Ambient_Forest;

    private AudioClip activeMusic;
    private AudioClip activeAmbient;

    public float musicTransitionTime = 0.5f;

    private WaitForSeconds waitTime1s = new WaitForSeconds(1.0f);
    private WaitForSeconds waitTime60s = new WaitForSeconds(60.0f);

    public bool _playMusic;

    private float _musicDuration;

    MusicType activeMusicType;
    AmbientType activeAmbientType;

    void Start()
    {
        SetupAudio();
    }

    void SetupAudio()
    {
        SetAmbientType(AmbientType.Forest);
        SetMusicType(MusicType.Forest);
    }

    /// <summary>
    /// Only assigns the clip; playback starts here only when _play is true, otherwise a later
    /// PlayMusic call is needed.
    /// </summary>
    public void SetMusicType(MusicType _type, bool _play = false, float _delay = 0.0f)
    {
        if (!musicSource) return;

        switch (_type)
        {
            case MusicType.Forest:
                activeMusic = Music_Forest;
                break;
            case MusicType.Mechanical:
                activeMusic = Music_Mechanical;
                break;
            case MusicType.Town:
                activeMusic = Music_Town;
                break;
            default:
                break;
        }

        musicSource.clip = activeMusic;

        if (_play)
            PlayMusic(_delay);
    }

    public void SetAmbientType(AmbientType _type, bool _play = false, float _delay = 0.0f)
    {
        if (!ambientSource) return;

        activeAmbientType = _type;

        switch (_type)
        {
            case AmbientType.Forest:                              
                activeAmbient = Ambient_Forest;
                break;
     
            default:
                break;
        }

        ambientSource.clip = activeAmbient;

        if (_play)
            PlayAmbient(_delay);
    }

	public void PlayMusic(float delay)
	{
        if (!musicSource) return;
        
        // A source left without a clip gets the default forest clips reassigned before the clip
        // length is read.
        if(!musicSource.clip)
        {
            SetupAudio();
        }

        // Stopping coroutines first keeps a single repeat timer pending. Example: with a 120 s
        // clip and delay 5, music starts at 5 s and replays at 180 s, because the wait starts now
        // and ignores the delay.
        StopAllCoroutines();
        _musicDuration = musicSource.clip.length;
        _playMusic = true;

        normalVolumeMix.TransitionTo(musicTransitionTime);
        musicSource.PlayDelayed(delay);
        StartCoroutine(CheckAudioLoop());
    }

    public void StopMusic()
    {
        if (!musicSource) return;

        StopAllCoroutines();

        // Only fades the music group through the quiet snapshot, while the source keeps playing
        // underneath; _playMusic is cleared only when the source was playing.
        if (musicSource.isPlaying)
        {
            quietMusicMix.TransitionTo(0.5f);
            _playMusic = false;
        }
    }

    public void StopMusicSource()
    {
        musicSource.Stop();
        StopAllCoroutines();
    }

    public void PlayAmbient(float delay)
	{
        if (!ambientSource) return;
        ambientSource.PlayDelayed(delay);
    }

    IEnumerator CheckAudioLoop()
    {
        yield return new WaitForSeconds(60.0f + _musicDuration);
        PlayMusic(0f);
        yield break;
    }
}
