/*
 * Shows the end-of-level score screen. LoadFinalScore is the entry point: it turns on the win
 * particles, caches the GameManager references, computes the pickup, salto and total scores from
 * the active flight data, and sizes the count-up animation. It then starts the FillScoreScreen
 * coroutine, which counts the total upward on screen. The coroutine depends on fields filled in
 * earlier steps (gm, the three scores, pointsToFill, AmountPerStep and fillTime_step), so the
 * order of calls in LoadFinalScore must be kept.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FinishLevelScreen : MonoBehaviour
{

    [Header("Goals")]
    [Header("Scores")]
    public TextMeshProUGUI Pickup_Count;
    public TextMeshProUGUI Saltos_Count;
    public TextMeshProUGUI Time_Count;
    public TextMeshProUGUI Total_Count;
    public TextMeshProUGUI Total_Multipliers;


    [Header("PreviousScores")]
    public GameObject PreviousPanel;
    public TextMeshProUGUI Prev_Score;
    public TextMeshProUGUI Prev_Pickups;
    public TextMeshProUGUI Prev_Saltos;
    public TextMeshProUGUI Prev_Multiplier;
    public TextMeshProUGUI Prev_Time;
    public GameObject BestScore_Text;
    public GameObject BestTime_Text;

    bool HasNewHighScore = false;
    bool HasNewTimeScore = false;

    [Header("Reward")]
    public UnityEngine.UI.Text ObjectCollected_Header;
    public Image ObjectCollected;
    public Image StarsHolder;
    public Sprite Stars_0;
    public Sprite Stars_1;
    public Sprite Stars_2;
    public Sprite Stars_3;

    float Star1Position;
    float Star2Position;
    float Star3Position;

    float ChargeBarSize;

    /// <summary>
    /// Both of these are set by GetRef, and every later step reads them through gm.
    /// </summary>
    private LevelData activeLevelData;
    private GameManager gm;
    /// <summary>
    /// The count-up is sized to take about this many seconds, however large the score.
    /// </summary>
    private float fillTime = 2f;
    /// <summary>
    /// This starts at 10 and is rescaled by SetScoreBar before the animation runs.
    /// </summary>
    private int AmountPerStep = 10;
    float pointsToFill;
    float maxStarsPossible;
    float fillcounter;
    float fillTime_step;
    int starsReached = 0;


    [Header("Points")]
    public float PickupPoint = 10;
    public float TimeDifferencePoints = 10;
    public float SaltoPoint = 10;

    float TotalScore;
    float PickupScore;
    float SaltoScore;

    public ParticleSystem WinParticle;

    bool Star1Unlocked = false, Star2Unlocked = false, Star3Unlocked = false;


    public void LoadFinalScore()
    {
        WinParticle.gameObject.SetActive(true);

        GetRef();
        CalculateScore();
        SetPreviousScore();
        SetScoreBar();
        SaveLevelData();

        // This runs last because the coroutine reads the score and step values set by the calls
        // above.
        StartCoroutine("FillScoreScreen");
    }

    /// <summary>
    /// This must run before CalculateScore and the coroutine, which read gm.
    /// </summary>
    void GetRef()
    {
        gm = GameManager.gameManager;
        activeLevelData = gm.activeLevelData;
    }

    void SetPreviousScore()
    {
    }

    void CalculateScore()
    {
        PickupScore = gm.activeFlightData.LevelPickups * PickupPoint;
        SaltoScore = gm.activeFlightData.SaltosMade * SaltoPoint;
        // The raw points are multiplied by the completed chain count plus one. For example, 3
        // pickups × 10 = 30 and 2 saltos × 10 = 20, and with ChainCompleted = 1 the total is 50 ×
        // 2 = 100.
        TotalScore = Mathf.RoundToInt((PickupScore + SaltoScore) * (gm.activeFlightData.ChainCompleted + 1));
    }


    void SaveLevelData()
    {
        if (gm.activeLevelDataSave == null)
        {
            return;
        }
    }

    void SetScoreBar()
    {
        if (gm.activeLevelData != null)
        {
        }
        pointsToFill = TotalScore;
        // The step grows with the score, which keeps the number of steps roughly constant. A total
        // of 2500 gives 10 × 2.5 = 25 per step. A total of 50 gives (int)0.5 = 0, which Max raises
        // to 1.
        AmountPerStep = Mathf.Max(1, (int)(AmountPerStep * (TotalScore / 1000)));
        // The delay is spread over the step count. With a total of 2500 and a step of 25 there are
        // 100 steps, so each waits 2 / 100 = 0.02 s. With a total of 0 the delay is infinite, but
        // the fill loop then never runs.
        fillTime_step = fillTime / (TotalScore / AmountPerStep);
    }

    /// <summary>
    /// The reward image is hidden first and shown only when the saved level is marked finished and
    /// the scene holds a CollectableObject with a Collectable. Its sprite is then copied into the
    /// image.
    /// </summary>
    void SetCollectedObject()
    {
        if (gm.activeLevelDataSave == null)
        {
            return;
        }

        CollectableObject collected = FindObjectOfType<CollectableObject>();

        if (ObjectCollected)
        {
            ObjectCollected.gameObject.SetActive(false);
            ObjectCollected_Header.gameObject.SetActive(false);
        }

        if (gm.activeLevelDataSave.LevelFinished == 1)
        {
            if (collected && collected.Collectable != null)
            {
                ObjectCollected_Header.gameObject.SetActive(true);
                ObjectCollected.gameObject.SetActive(true);
                ObjectCollected.sprite = collected.Collectable.sprite;
            }
        }
    }

    IEnumerator FillScoreScreen()
    {
        // Without a save for the level, the coroutine exits and no labels are filled.
        if (gm.activeLevelDataSave == null)
        {
            yield break;
        }

        SetNewScoreText();
        StarsHolder.rectTransform.localScale = new Vector3(1, 1, 1);

        // LevelTime in seconds is shown as minutes:seconds.milliseconds, so 75.5 becomes
        // "01:15.500".
        string time = string.Format("{0:#00}:{1:00}.{2:000}",
                                            Mathf.Floor(gm.activeLevelDataSave.LevelTime / 60),
                                            Mathf.Floor(gm.activeLevelDataSave.LevelTime) % 60,
                                            Mathf.Floor(gm.activeLevelDataSave.LevelTime * 1000 % 1000));
        Time_Count.text = time;
        Total_Multipliers.text = (gm.activeFlightData.ChainCompleted + 1).ToString();

        // The counter rises by AmountPerStep on each step. The pickup label is set while the
        // counter is inside the pickup part, with one step of slack, and the salto label is set
        // while it is inside the salto part. The part added by the multiplier updates no breakdown
        // label.
        while (fillcounter < pointsToFill)
        {
            fillcounter += AmountPerStep;
            if (fillcounter < PickupScore)
            {
                Pickup_Count.text = gm.activeFlightData.LevelPickups + " * " + PickupPoint;
            }
            else if ((fillcounter <= PickupScore + AmountPerStep))
            {
                Pickup_Count.text = gm.activeFlightData.LevelPickups + " * " + PickupPoint;
            }
            else if (fillcounter < (PickupScore + SaltoScore))
            {
                Saltos_Count.text = gm.activeFlightData.SaltosMade + " * " + SaltoPoint;
            }
            else if ((fillcounter <= PickupScore + SaltoScore + AmountPerStep))
            {
                Saltos_Count.text = gm.activeFlightData.SaltosMade + " * " + SaltoPoint;
            }
            // The counter overshoots in whole steps, so the exact TotalScore is shown once the
            // next step would reach the end. With a total of 105 and a step of 10, the label reads
            // 100 and then 105.
            if (fillcounter + AmountPerStep < pointsToFill)
            {
                Total_Count.text = "" + fillcounter;
            }
            else
                Total_Count.text = "" + TotalScore;
            yield return new WaitForSeconds(fillTime_step);
        }

        StarsHolder.rectTransform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Each badge is shown with a punch-scale pop (0.25 s, vibrato 10, elasticity 1) when its flag
    /// is set, and hidden otherwise.
    /// </summary>
    void SetNewScoreText()
    {
        if (HasNewHighScore )
        {
            BestScore_Text.SetActive(true);
            BestScore_Text.transform.DOPunchScale(new Vector3(2, 2, 2), 0.25f, 10, 1);
        }
        else
        {
            BestScore_Text.SetActive(false);
        }

        if (HasNewTimeScore)
        {
            BestTime_Text.SetActive(true);
            BestTime_Text.transform.DOPunchScale(new Vector3(2, 2, 2), 0.25f, 10, 1);
        }
        else
        {
            BestTime_Text.SetActive(false);
        }
    }


}
