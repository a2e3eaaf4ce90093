/*
 * Styles a quest bar that switches between a reward back and a progress back. Each Show method
 * picks which back is visible and applies a color scheme through SetColors. Only ShowProgress uses
 * the dark scheme. The Set methods write text into the three labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UI_QuestInformationBar : MonoBehaviour {

    [Header("Generic")]
    public Image BackPanel;
    public Image Icon;
    public Color yellow;
    public Color darkBlue;
    public Color yellow_fullAlpha;
    public Color darkBlue_fullAlpha;
    public TextMeshProUGUI textField;

    [Header("Reward")]
    public Image RewardBack;
    public TextMeshProUGUI rewardText;

    [Header("Progress")]
    public Image ProgressBack;
    public TextMeshProUGUI progressText;

    /// <summary>
    /// The icon and color arguments are not read; the visible back and the scheme depend only on
    /// which method is called.
    /// </summary>
    Color baseColor = Color.white;

    public void ShowStarted(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }
    public void ShowComplete(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }
    public void ShowCancelled(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }
    public void ShowReward(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(true);
        ProgressBack.gameObject.SetActive(false);
        SetColors(false);
    }
    public void ShowProgress(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(true);
    }


    public void SetText(string msg)
    {
        textField.text = msg;
    }


    public void SetCount(string msg)
    {
        progressText.text = msg;
    }

    public void SetReward(string msg)
    {
        rewardText.text = msg;
    }
    /// <summary>
    /// The dark scheme uses a dark blue panel with yellow text and yellow backs with dark blue
    /// text. The light scheme swaps every pair. Text always uses the full-alpha colors.
    /// </summary>
    public void SetColors(bool dark) 
    {
        if (dark)
        {
            BackPanel.color = darkBlue;
            textField.color = yellow_fullAlpha;

            RewardBack.color = yellow;
            rewardText.color = darkBlue_fullAlpha;

            ProgressBack.color = yellow;
            progressText.color = darkBlue_fullAlpha;
        }
        else
        {
            BackPanel.color = yellow;
            textField.color = darkBlue_fullAlpha;

            RewardBack.color = darkBlue;
            rewardText.color = yellow_fullAlpha;

            ProgressBack.color = darkBlue;
            progressText.color = yellow_fullAlpha;
        }
    }
}
