using UnityEngine;

/// <summary>
/// The game's balance values: prices and when ads may be shown. Kept in Resources as
/// "GameplayData".
/// </summary>
[CreateAssetMenu]
public class GameplayData : ScriptableObject {

    [Header("Costs")]
    public int CharacterCost = 100;
    public int ChargeLives = 50;

    [Header("Ads")]
    public int StarsBeforeAdsAreShown = 10;
    public float TimeBeforeAdsAreShown = 300f;
    public int TimesBetweenAdShow = 3;
    public int MaxAdsPerSession = 5;
    [Range(0, 100)]
    public int AdChancePer100 = 50;
}
