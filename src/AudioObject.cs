/*
 * Lazily creates one prefab instance loaded from Resources, parents it under this singleton, and
 * exposes its music and audio manager components. Either property getter starts the creation on
 * first access while its cached reference is still null.
 */
using UnityEngine;

public class AudioObject : Singleton<AudioObject> 
{
    public GameObject thisInstance;

    private MusicManager music;
    private GartenixAudioManager audio;

    public MusicManager Music
    {
        get
        {
            if (music != null)
                return music;
            else
                GetObject();
            return music;
        }
    }

    public GartenixAudioManager Audio
    {
        get
        {
            if (audio != null)
                return audio;
            else
                GetObject();
            return audio;
        }
    }

    private void Start()
    {
        
    }

    public void GetObject()
    {
        // The early return means a second call never instantiates again, so a component missing
        // from the prefab stays null on every later access.
        if (thisInstance != null)
            return;
        thisInstance = GameObject.Instantiate(Resources.Load
            ("AudioObjectPrefab", typeof(GameObject))) as GameObject;
        thisInstance.transform.parent = transform;

        SetRef();
    }

    private void SetRef()
    {
        if (thisInstance != null)
        {
            music = thisInstance.GetComponent<MusicManager>();
            audio = thisInstance.GetComponent<GartenixAudioManager>();
        }
    }
}
