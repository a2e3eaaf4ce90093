/*
 * Asset listing sound-effect entries, each tagged with an SFX value and holding clips and a
 * volume.
 */
using UnityEngine;

[CreateAssetMenu]
public class SoundsCatalog : ScriptableObject
{
	[Header ("SFX Sources")]
	public PIPAudioSource[] Sources;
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
	TipPickup,
	DeliverCollectable,
	UnlockCollectable,
	LevelEnd,
    None
    }
}
///////////////////  Helper classes
[System.Serializable]
public class PIPAudioSource
{
	public string name;
	public SoundsCatalog.SFX Tag;
    public AudioClip[] Sources;
	public float Volume;
	public PIPAudioSource()
	{
		// Tag still holds its default value here, so every new entry is named UI_Click until
		// edited.
		name = Tag.ToString();
		Volume = 1;
	}
}
