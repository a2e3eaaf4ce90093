/*
 * Shows one level on the level map. It receives its catalog data and index, and labels itself with
 * the one-based level number. It then polls the saved progress for that level every quarter second
 * until a save record exists. Once one does, it hides the star marker that LevelScore places on a
 * newly unlocked level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class LevelButton : MonoBehaviour
{




    public LevelData levelData;
    public LevelData_Save levelData_Save;
    public Image StarImage;
    private LevelScore levelScore;
    int Score = 0; // Hoeveelheid punten dat bij deze levelnummer hoort.
    private bool keepChecking = true;


    private void Awake()
    {
        levelScore = GetComponentInParent<LevelScore>();
        StarImage.gameObject.SetActive(false);
    }

    public void SetLevelData(LevelData _data, int lvl)
    {
        levelData = _data;
        levelData.Level = lvl;
        GetComponentInChildren<TextMeshProUGUI>().text = (lvl + 1).ToString(); // Levelindex + 1


        if (levelData)
        {
            LoadThisLevelData();
        }

    }

    private void LoadThisLevelData()
    {
        StartCoroutine("CheckLoadedData");
    }
    

        
    /// <summary>
    /// Reads the save record once. If it is present, polling stops and the button is prepared;
    /// otherwise the loop waits 0.25 s before checking again.
    /// </summary>
    IEnumerator CheckLoadedData()
    {

        levelData_Save = SaveLoad.LoadLevelData(levelData.Area, levelData.Level);

        while (keepChecking)
        {
            if (levelData_Save != null)
            {
                keepChecking = false;
                LoadButton();
                yield break;
            }

            yield return new WaitForSeconds(.25f);
        }
    }

    private void LoadButton()
    {

        StarImage.gameObject.SetActive(false);
    }



    public int GetScore()
    {
        return Score;
    }

} // Class
