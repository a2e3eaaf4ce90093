/*
 * Runs the end-of-stage panel, which flips between a Totals page and a Rewards page through one
 * Next button whose label and handler are swapped on each flip. LoadContentPanel opens the panel,
 * resets the reward guard and shows Totals. LoadTotals computes the screw payout and pays it once
 * per opening. LoadRewards only displays the figures LoadTotals last computed, so it must come
 * after it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_StageClear : MonoBehaviour
{
    [Header("ContentElemtns")]
    [SerializeField]
    public UI_EndContentElement e_1;

    [SerializeField]
    public UI_EndContentElement e_2;

    [SerializeField]
    public UI_EndContentElement e_3;

    [SerializeField]
    public UI_EndContentElement e_4;

    [SerializeField]
    public UI_EndContentElement e_5;

    [SerializeField]
    public UI_EndContentElement e_6;

    [Header("Main")]
    public CanvasGroup mainPanel;

    public TextMeshProUGUI StageName;
    public TextMeshProUGUI subHeader;

    public Button Nextbutton;
    private TextMeshProUGUI buttonText;

    public Button Home;
    public Button LevelSelect;
    public Button NextStage;

    [Header("Images")]
    public Sprite ScrewIcons;

    public Sprite BatteryIcon;

    #region Variables

    /// <summary>
    /// Counters rebuilt from zero on every LoadTotals call and read by LoadRewards.
    /// </summary>
    private int Count_TotalScrewsRewards;
    private int Count_TotalMutliplyers;
    private int count_TotalScrews;
    private int Count_TotalBatteryRewards;
    private int Count_TotalBatteries;
    /// <summary>
    /// Limits the screw payout to one per LoadContentPanel, however often the player flips back to
    /// Totals.
    /// </summary>
    private bool rewardsGranted;

    public int EndLevelReward = 25;
    public int EndLevelMutliplyer = 1;

    public int DailyBonusAmount = 2;

    [Header("strings rewards")]
    public string StageClear = "Stage Clear";

    public string QuestBonus = "Quest Bonus";
    public string StageBonus = "Stage Bonus";
    public string DailyBonus = "DailyBonus";

    [Header("strings totals")]
    public string ScrewRewards = "Screw Rewards";

    public string BatteryRewards = "Battery Rewards";
    public string Multiplyers = "Multiplyers";
    public string TotalScrews = "Total Screws";
    public string TotalBatteries = "Totaly Battteries";

    [Header("strings headers")]
    public string SubHeaderRewards = "Rewards";

    public string SubHeaderTotals = "Totals";

    [Header("strings buttons")]
    public string ButtonRewardsText = "Rewards";

    public string ButtonTotalsText = "Totals";

    #endregion Variables

    #region Methods

    public void LoadContentPanel()
    {
        Home.gameObject.SetActive(true);
        LevelSelect.gameObject.SetActive(false);
        NextStage.gameObject.SetActive(true);
        mainPanel.gameObject.SetActive(true);
        mainPanel.alpha = 1;
        // Cached here because LoadTotals and LoadRewards both write the button label, so the panel
        // must be opened through this method first.
        buttonText = Nextbutton.GetComponentInChildren<TextMeshProUGUI>();
        StageName.text = GameManager.gameManager.activeLevelData.Name;
        rewardsGranted = false;

        LoadTotals();
    }

    private void LoadTotals()
    {
        subHeader.text = SubHeaderTotals;

        e_1.loadContent(StageClear, "X" + EndLevelReward, ScrewIcons, true);
        e_2.loadContent(QuestBonus, GameManager.gameManager.QuestsFinished.ToString(), null, true);
        e_3.SetActive(false);
        e_4.loadContent(StageBonus, "X" + EndLevelMutliplyer, null, true);
        e_5.loadContent(DailyBonus, DailyBonusAmount.ToString(), BatteryIcon, true);
        e_6.SetActive(false);

        // Zeroing first stops the += below from piling up across page flips.
        Count_TotalScrewsRewards = 0;

        Count_TotalMutliplyers = 0;

        count_TotalScrews = 0;

        Count_TotalBatteryRewards = 0;

        Count_TotalBatteries = 0;

        Count_TotalScrewsRewards += EndLevelReward;

        Count_TotalMutliplyers += GameManager.gameManager.QuestsFinished;
        Count_TotalMutliplyers += EndLevelMutliplyer;

        Count_TotalBatteryRewards += DailyBonusAmount;

        // Example: with the defaults EndLevelReward 25 and EndLevelMutliplyer 1, and 2 quests
        // finished, the multiplier is 3 and the payout is 75 screws.
        count_TotalScrews = Count_TotalScrewsRewards * Count_TotalMutliplyers;

        if (!rewardsGranted)
        {
            // Only the screw total is paid here; the battery figures are shown but not added in
            // this method.
            Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(count_TotalScrews);
            rewardsGranted = true;
        }

        // The button names the page it leads to, not the page on screen.
        buttonText.text = ButtonRewardsText;

        Nextbutton.onClick.RemoveAllListeners();
        Nextbutton.onClick.AddListener(
                   () =>
                   {
                       LoadRewards();
                   });
    }

    private void LoadRewards()
    {
        subHeader.text = SubHeaderRewards;
        e_1.loadContent(ScrewRewards, Count_TotalScrewsRewards.ToString(), ScrewIcons, false);
        e_2.loadContent(Multiplyers, Count_TotalMutliplyers.ToString(), null, false);
        e_3.SetActive(false);
        e_4.loadContent(TotalScrews, count_TotalScrews.ToString(), ScrewIcons, false);
        e_5.loadContent(BatteryRewards, Count_TotalBatteryRewards.ToString(), BatteryIcon, false);
        // Total batteries shows the same count as battery rewards, since only the daily bonus
        // feeds it.
        e_6.loadContent(TotalBatteries, Count_TotalBatteryRewards.ToString(), BatteryIcon, false);

        buttonText.text = ButtonTotalsText;

        Nextbutton.onClick.RemoveAllListeners();
        Nextbutton.onClick.AddListener(
           () =>
           {
               LoadTotals();
           });
    }

    /// <summary>
    /// Hides the panel without resetting alpha; LoadContentPanel sets alpha back to 1 on the next
    /// opening.
    /// </summary>
    public void ClosePanel()
    {
        Home.gameObject.SetActive(false);
        LevelSelect.gameObject.SetActive(false);
        NextStage.gameObject.SetActive(false);
        mainPanel.gameObject.SetActive(false);
    }

    #endregion Methods
}
