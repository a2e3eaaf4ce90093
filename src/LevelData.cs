/*
 * Defines an asset, creatable from the Unity Create menu, that describes one level: its ids,
 * button slot, flags, display text, scene, cost, audio types, quest catalogs and quest texts.
 */
using UnityEngine;

[CreateAssetMenu]
public class LevelData : ScriptableObject {

    [Header("Level ID")]
    public int Area;
    public int Level;
    public int ButtonPosition;
    public bool IsDisabled = false;
    public bool IsTutorial = false;

    [Header("Level Description")]
    public string Name = "default";
    public string SubText = "subtext";
    public string SceneName = "default";
    public int Costs = 1;

    [Header("Level Audio")]
    public MusicManager.AmbientType ambientType;
    public MusicManager.MusicType musicType;

    [Header("Level QuestCatalogs")]
    public QuestCatalog[] LevelQuestCatalogs;

    [TextArea]
    public string Text_PickupQuest;
    [TextArea]
    public string Text_TimeTrialQuest;
    [TextArea]
    public string Text_PuzzleQuest;
}
