/*
 * Keeps the music and sound-effect volumes in step across the saved ES2 values, the audio mixer
 * parameters and two pairs of sliders. Awake loads both values, where a missing tag leaves 0, and
 * pushes them to the mixers. The menu or level sliders are filled by separate calls. Each change
 * restarts a one-second quiet period, after which a coroutine saves both values; ClosePanel saves
 * at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class UI_AudioVolume : MonoBehaviour
{
    public AudioMixer MusicMixer;
    public AudioMixer JetpackMixer;

    public Slider MusicSlider;
    public Slider SFXSlider;
    public Slider MusicSlider_lvl;
    public Slider SFXSlider_lvl;

    /// <summary>
    /// Last loaded or set volumes. The sliders, the mixers and the saved tags all read these.
    /// </summary>
    float sfxLevels;
    float musicLevels;

    /// <summary>
    /// Seconds since the last volume change. Each setter zeroes it, and SaveAfterTime waits until
    /// it reaches 1.
    /// </summary>
    float _timerSinceChange;
    bool _changed;
    /// <summary>
    /// Handle of the running delayed save, or null. SaveAfterTime clears it before saving, so a
    /// later change can start a new one.
    /// </summary>
    Coroutine _saveAfterchange;

	// Use this for initialization
	void Awake ()
    {
        LoadVolumeLevels();
    }

    public void LoadVolumeLevels()
    {
        // Load Music
        LoadMusic();
        // Load SFX
        LoadSFX();
        // Load the sliders

        SetLevels();

    }

    private void LoadSFX()
    {
        string pathToSFX = SaveLoad.GetPath() + "?tag=sfxVolume";
        if (ES2.Exists(pathToSFX))
        {
            sfxLevels = ES2.Load<float>(pathToSFX);
     
        }
    }

    private void LoadMusic()
    {
        string pathToMusic = SaveLoad.GetPath() + "?tag=musicVolume";
        if (ES2.Exists(pathToMusic))
        {
            musicLevels = ES2.Load<float>(pathToMusic);

        }
    }

    public void SetLevelSliders()
    {
        SFXSlider_lvl.value = sfxLevels;
        MusicSlider_lvl.value = musicLevels;
    }

    public void SetMenuSliders()
    {
        MusicSlider.value = musicLevels;
        SFXSlider.value = sfxLevels;
    }
    void SetLevels()
    {
        // Going through the setters also runs their save logic for the loaded values.
        SetSfxLevel(sfxLevels);
        SetMusicLevel(musicLevels);
    }
    

    public void SetSfxLevel( float sfxLvl )
    {
        Debug.Log("Setting volumes");
        // The SFX value feeds both the jetpack mixer and the sfxVol parameter of the music mixer.
        JetpackMixer.SetFloat( "jetpackVol", sfxLvl );
        MusicMixer.SetFloat("sfxVol", sfxLvl);
        sfxLevels = sfxLvl;
        _timerSinceChange = 0;
        _changed = true;
        // Starts the one waiting save when none runs, which a later change only holds back; when
        // the component is inactive this saves straight away.
        if(_saveAfterchange == null && isActiveAndEnabled)
        {
            _saveAfterchange = StartCoroutine(SaveAfterTime());
        } else if (!isActiveAndEnabled) {
            SaveVolumeLevels();
        }
    }

    public void SetMusicLevel( float musicLvl )
    {
        // Music and ambient share the same value.
        MusicMixer.SetFloat("musicVol", musicLvl);
        MusicMixer.SetFloat("ambientVol", musicLvl);
        musicLevels = musicLvl;
        _timerSinceChange = 0;
        _changed = true;
        if (_saveAfterchange == null && isActiveAndEnabled)
        {
            _saveAfterchange = StartCoroutine(SaveAfterTime());
        } else if (!isActiveAndEnabled) {
            SaveVolumeLevels();
        }
    }

    public void ClosePanel()
    {
        SaveVolumeLevels();
    }

    public void SaveVolumeLevels()
    {
        string sfx = SaveLoad.GetPath() + "?tag=sfxVolume";
        ES2.Save(sfxLevels, sfx);
        string music = SaveLoad.GetPath() + "?tag=musicVolume";
        ES2.Save(musicLevels, music);
    }

    /// <summary>
    /// Waits frame by frame until a second has passed since the last change. A slider dragged for 3
    /// seconds therefore saves once, about a second after it stops.
    /// </summary>
    IEnumerator SaveAfterTime()
    {
        while(_timerSinceChange < 1)
        {
            _timerSinceChange += Time.deltaTime;
            yield return null;
        }
        _saveAfterchange = null;
        SaveVolumeLevels();
    }
}
