/*
 * Turns named sound events into playback. Play_SFX maps each SFX value to a random clip from an
 * inspector array, played one-shot on the shared source, or to the jetpack loop and idle tune on a
 * second source. Awake must run before any call, since it copies sfxSource into source, which
 * Play_SFX checks first. Mixer snapshots switch alongside. StopSFX fades to the quiet mix, then
 * half a second later stops both sources and returns to the normal mix.
 */
using UnityEngine;

public class GartenixAudioManager : MonoBehaviour
{

    /// <summary>
    /// Values callers pass to Play_SFX. JetpackOff and Idle_Tune_Stop stop sounds rather than start
    /// them. RobotActivedLoop goes through the one-shot path like most values, so it does not
    /// repeat here.
    /// </summary>
    public enum SFX
    {
        UI_Click,

        JetpackOn,
        JetpackOff,
        dash,

        collectablePickup,
        collectableEffect,
        collectableFlyAway,

        chainStart,

        MushroomBounce,

        Landing,

        HitObstacle,
        HitObstacle_Empty,

        TipPickup,

        DeliverCollectable,
        UnlockCollectable,

        Idle_Tune,
        Idle_Tune_Stop,

        RobotVoice,
        RobotActivate,
        RobotActivedLoop,

        Switch_ButtonPress,
        Switch_DoorOpen,
        Switch_Reactivate,
        Switch_Timer,

        LevelEnd
    }

    public SoundsCatalog catalog;

    [Header("Sources")]
    public AudioSource sfxSource;
        /// <summary>
        /// Holds sfxSource once Awake has run. PlaySound, StopOneShot, Pause_SFX, Continue_SFX and
        /// TurnOffSFX all act on this copy.
        /// </summary>
        private AudioSource source;
	/// <summary>
	/// Shared by the jetpack loop and the idle tune. Starting either one replaces the other's clip,
	/// and stopping either one silences both.
	/// </summary>
	public AudioSource jetpackSource;

    [Header("Snapshots")]
	public UnityEngine.Audio.AudioMixerSnapshot jetpack_onMix;
	public UnityEngine.Audio.AudioMixerSnapshot jetpack_offMix;
    public UnityEngine.Audio.AudioMixerSnapshot quietAllMix;
    public UnityEngine.Audio.AudioMixerSnapshot normalAllMix;

    [Header("SFX UI")]
    public AudioClip[] UI_Click;

    [Header("SFX Player")]
    public AudioClip[] SFX_Jetpack_on;
	public AudioClip[] SFX_Jetpack_loop;
    public AudioClip[] SFX_Jetpack_stopped;
	public AudioClip[] SFX_Dash;
	public AudioClip[] SFX_Landing;
    public AudioClip[] SFX_HitObstacle;
    public AudioClip[] SFX_HitObstacle_Empty;
    public AudioClip[] SFX_IdleTunes;

    [Header("SFX World")]
    public AudioClip[] SFX_pickup;
	public AudioClip[] SFX_pickupEffect;
	public AudioClip[] SFX_pickupFlyAway;
	public AudioClip[] SFX_ChainStart;
	public AudioClip[] SFX_MushroomBounce;
	public AudioClip[] SFX_TipPickup;
    public AudioClip[] SFX_DeliverCollectable;
    public AudioClip[] SFX_UnlockCollectable;
	public AudioClip[] SFX_LevelEnd;

	public AudioClip[] SFX_RobotVoice;
	public AudioClip[] SFX_RobotActivate;
	public AudioClip[] SFX_RobotActivatedLoop;
	public AudioClip[] SFX_SwitchButtonOpen;
	public AudioClip[] SFX_SwitchDoorOpen;
	public AudioClip[] SFX_SwitchReactivate;
	public AudioClip[] SFX_Timer;

	private bool CanPlayHitSFX = true;

	/// <summary>
	/// Snapshot transition times in seconds passed to TransitionTo. jetpackOn is used when the
	/// jetpack starts and jetpackOff when it stops. StopSFX also uses jetpackOff to time the fade
	/// to the quiet mix.
	/// </summary>
	public float jetpackOn = 0.1f;
	public float jetpackLoop = 0.5f;
	public float jetpackOff = 0.5f;

	/// <summary>
	/// jetpackOnVolume and jetpackOffVolume scale the start and stop one-shots. jetpackLoopVolume
	/// is set directly as the loop source's volume.
	/// </summary>
	public float jetpackOnVolume = 0.4f;
	public float jetpackLoopVolume = 1f;
	public float jetpackOffVolume = 0.4f;
	void FindCatalog()
	{
    }

    void Awake()
    {
        source = sfxSource;
    }



    //Method to play any audio clip at any point based on the SFX enum. This is slightly more safety in 
    //that clips can be stacked up to a certain point. Put in any gameobject you want.
    public void Play_SFX(SFX sfx)
    {
        // Without the one-shot source nothing plays, not even the jetpack or the idle tune, which
        // have their own source.
        if (!source) return;

        // Each case picks its clip array and, for some sounds, a lower volume. For example,
        // obstacle hits play at 0.5 and pickups at 0.8.
        switch (sfx)
        {
            case SFX.collectablePickup:
                PlaySound(SFX_pickup, 0.8f, false);
                break;

            case SFX.collectableEffect:
                PlaySound(SFX_pickupEffect, 0.8f, false);
                break;
            case SFX.collectableFlyAway:
                PlaySound(SFX_pickupFlyAway);
                break;
            case SFX.chainStart:
                PlaySound(SFX_ChainStart);
                break;

            case SFX.dash:
                PlaySound(SFX_Dash, 0.75f, false);
                break;
            case SFX.JetpackOn:
                EnableJetpack();
                break;
            case SFX.JetpackOff:
                DisableJetpack();
                break;

            case SFX.MushroomBounce:
                PlaySound(SFX_MushroomBounce);
                break;
            case SFX.Landing:
                PlaySound(SFX_Landing);
                break;
            case SFX.HitObstacle:
                PlaySound(SFX_HitObstacle, 0.5f, false);
                break;
            case SFX.HitObstacle_Empty:
                PlaySound(SFX_HitObstacle_Empty, 0.5f, false);
                break;

            case SFX.TipPickup:
                PlaySound(SFX_TipPickup);
                break;
            case SFX.DeliverCollectable:
                PlaySound(SFX_DeliverCollectable);
                break;
            case SFX.UnlockCollectable:
                PlaySound(SFX_UnlockCollectable);
                break;

            case SFX.UI_Click:
                PlaySound(UI_Click);
                break;

            case SFX.LevelEnd:
                PlaySound(SFX_LevelEnd);
                break;

            case SFX.Idle_Tune:
                PlayFlute(true);
                break;
            case SFX.Idle_Tune_Stop:
                PlayFlute(false);
                break;

            case SFX.Switch_ButtonPress:
                PlaySound(SFX_SwitchButtonOpen);
                break;
            case SFX.Switch_DoorOpen:
                PlaySound(SFX_SwitchDoorOpen);
                break;
            case SFX.Switch_Reactivate:
                PlaySound(SFX_SwitchReactivate);
                break;
            case SFX.Switch_Timer:
                PlaySound(SFX_Timer);
                break;

            case SFX.RobotVoice:
                PlaySound(SFX_RobotVoice);
                break;

            case SFX.RobotActivedLoop:
                PlaySound(SFX_RobotActivatedLoop);
                break;
            case SFX.RobotActivate:
                PlaySound(SFX_RobotActivate);
                break;

            default:
                break;
        }
    }

    //Convert to single useable audioclip.
    public AudioClip ReturnAudioClip(AudioClip[] clipList)
    {
        // Random.Range with int bounds excludes the maximum, so a 3-clip array yields index 0, 1
        // or 2. A null or empty array returns null instead.
        if(clipList !=null && clipList.Length > 0)
            return (clipList[Random.Range(0, clipList.Length)]);

        return null;
    }

    //Method to playback a random reference found in any sound object list.
    void PlaySound(AudioClip[] clipList, float vol = 1, bool _loop = false)
    {
        // A volume of 0 becomes full volume, so a zero setting cannot mute. For example,
        // jetpackOnVolume set to 0 plays at 1.
        if (vol == 0)
            vol = 1;          

        // Only the non-looping branch plays anything. A call with _loop true does nothing, and
        // every call in this class passes false or the default.
        if(!_loop)
        if (clipList != null && clipList.Length > 0)                                
            source.PlayOneShot(clipList[Random.Range(0, clipList.Length)], vol);
    }
		
    //Stop the OneShot
    public void StopOneShot()
	{
        // Stop on the source also cuts clips started with PlayOneShot on it.
        source.Stop();
	}

    void EnableHitSFX()
	{
		CanPlayHitSFX = true;
	}

    
    //Use this to disable and enable the in-game sounds with game.
    public void Pause_SFX()
    {
        // Pausing leaves jetpackSource running, so the jetpack loop and idle tune keep playing.
        if (!source) return;

        source.Pause();
    }

    public void Continue_SFX()
    {
        if (!source) return;

        source.UnPause();
    }


    // ################################ Special Functions ######################################

    //Enables the jetpack SFX (For game duration)
    void EnableJetpack()
	{
        // Both sources are required. The start sound goes to the one-shot source, and the loop
        // goes to jetpackSource.
        if (!source || !jetpackSource) return;

		if(SFX_Jetpack_on != null && SFX_Jetpack_on.Length>0)
		PlaySound(SFX_Jetpack_on,jetpackOnVolume);

		// The snapshot changes even when no start clip exists.
		jetpack_onMix.TransitionTo(jetpackOn);

		// Skips restarting the loop while it plays, so repeated calls don't cut it; the idle tune
		// on the same source gives way to the loop.
		if(SFX_Jetpack_loop != null && SFX_Jetpack_loop.Length > 0 && (!jetpackSource.isPlaying || System.Array.IndexOf(SFX_Jetpack_loop, jetpackSource.clip) < 0))
		{
			jetpackSource.clip = SFX_Jetpack_loop[Random.Range(0,SFX_Jetpack_loop.Length)];
			jetpackSource.volume = jetpackLoopVolume;
			jetpackSource.loop = true;
			jetpackSource.Play();
		}
	}

	//Disables jetpack SFX
	public void DisableJetpack()
	{
        // The stop clip plays on the one-shot source, so it is still heard after jetpackSource
        // stops below.
        if (!source || !jetpackSource) return;

        if (SFX_Jetpack_stopped != null && SFX_Jetpack_stopped.Length > 0)
			PlaySound(SFX_Jetpack_stopped,jetpackOffVolume);

		jetpackSource.Stop();

		jetpack_offMix.TransitionTo(jetpackOff);
	}

    public void PlayFlute(bool _play)
    {
        if (_play)
        {
            // Uses the jetpack snapshot for the tune. jetpackSource.loop is left unchanged, so
            // after the jetpack loop has set it to true, the tune repeats.
            jetpack_onMix.TransitionTo(0.1f);
            jetpackSource.clip = ReturnAudioClip(SFX_IdleTunes);
            jetpackSource.volume = 0.8f;
            jetpackSource.Play();
        }
        else
        {
            // A transition time of 0 switches the snapshot at once, and stopping the source also
            // ends a jetpack loop.
            jetpack_onMix.TransitionTo(0);
            jetpackSource.Stop();
        }
    }

    //Stop all sound
    public void StopSFX()
    {
        if (!source || !jetpackSource) return;

        // Fades to the quiet mix only while a one-shot is still sounding.
        if (source.isPlaying)
            quietAllMix.TransitionTo(jetpackOff);

        // Goes through DisableJetpack, so the stop clip and the off snapshot run as they would for
        // a normal jetpack stop.
        if (jetpackSource.isPlaying)
            DisableJetpack();


        // The string must match the TurnOffSFX method name, or nothing runs. The 0.5-second delay
        // matches the default jetpackOff fade.
        Invoke("TurnOffSFX", 0.5f);
    }

    void TurnOffSFX()
    {
        source.Stop();
        jetpackSource.Stop();

        // Restores the normal mix almost immediately, once both sources are silent.
        normalAllMix.TransitionTo(0.01f);
    }
}
