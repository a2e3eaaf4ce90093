using UnityEngine;

/// <summary>
/// Where a level's character starts, with the balloon that brings it in.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public Balloon balloon;
}
