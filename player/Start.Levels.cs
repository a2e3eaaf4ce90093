using UnityEngine;

namespace Player
{
    public static partial class Start
    {
        /// <summary>One scene per level of the catalog, under the level's scene name.</summary>
        static partial void LevelScenes()
        {
            foreach (LevelData level in GameData.Levels.levelDataList)
            {
                LevelData data = level;
                PlayerLoop.RegisterScene(data.SceneName, () => Scenes.LevelScene.Build(data));
            }
        }
    }
}
