/*
 * Holds pip spawn counters, happiness and a spawn likeliness; only the likeliness is readable from
 * outside, through GetLikeliness.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipSpawner : MonoBehaviour
{
    private int CurrentPipCount;
    private int TargetPipCount = 1;

    private float CurrentHappyness;
    private float SpawnLikeliness;

    public Text spawnChanceTextField;

    public float GetLikeliness
    {
        get
        {
            return SpawnLikeliness;
        }
    }
}
