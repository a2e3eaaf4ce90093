/*
 * A reusable yes/no dialog for the scene. Instance finds the single panel in the scene once and
 * caches it statically. Callers fill in button titles, actions and an optional question through a
 * NewChoice overload, which opens the panel with an animation. Each button runs its action and
 * then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

public class ModalConfirmPanel : MonoBehaviour
{

    private static GameObject confirmPanelObject;
    private static ModalConfirmPanel confirmPanel;

    public Button confirmButton, declineButton;
    public TextMeshProUGUI confirmButtonTitle, declineButtonTitle, questionObj;
    public GameObject PanelBG;
    public UIAnimation uiAnimation;
  

    /// <summary>
    /// Caches the instance and hides the panel without animation, so the dialog starts closed.
    /// </summary>
    private void Awake()
    {
        Instance();
        Close();
    }
    /// <summary>
    /// Searches the scene only while no panel is cached; when none is found it logs an error and
    /// returns null.
    /// </summary>
    public static ModalConfirmPanel Instance()
    {
        if (!confirmPanel)
        {
            confirmPanel = FindObjectOfType(typeof(ModalConfirmPanel)) as ModalConfirmPanel;
            if (!confirmPanel)
            {
                Debug.LogError("There needs to be one active ModalPanel script on a GameObject in your scene.");
            }
        }

        if (confirmPanel)
        {
            confirmPanelObject = confirmPanel.gameObject;
        }

        return confirmPanel;
    }

    public void NewChoice(EventButtonDetails yesBtn, EventButtonDetails noBtn)
    {
        SetYesButton(yesBtn);
        SetNoButton(noBtn);

        questionObj.gameObject.SetActive(false);
        SetPanelActive();
    }
    /// <summary>
    /// Overloads without a no button hide the decline button, and overloads without a question hide
    /// the question text.
    /// </summary>
    public void NewChoice(EventButtonDetails yesBtn)
    {
        SetYesButton(yesBtn);
        declineButton.gameObject.SetActive(false);

        questionObj.gameObject.SetActive(false);
        SetPanelActive();
    }
    public void NewChoice(EventButtonDetails yesBtn, string question)
    {
        SetYesButton(yesBtn);

        declineButton.gameObject.SetActive(false);

        questionObj.text = question;
        questionObj.gameObject.SetActive(true);

        SetPanelActive();
    }
    public void NewChoice(EventButtonDetails yesBtn, EventButtonDetails noBtn, string question)
    {
        SetYesButton(yesBtn);
        SetNoButton(noBtn);

        questionObj.text = question;
        questionObj.gameObject.SetActive(true);

        SetPanelActive();
    }
    /// <summary>
    /// The decline button here only closes the panel.
    /// </summary>
    public void NewChoice(EventButtonDetails yesBtn,bool no, string question)
    {
        SetYesButton(yesBtn);

        declineButton.onClick.RemoveAllListeners();
        declineButton.onClick.AddListener(ClosePanel);

        declineButton.gameObject.SetActive(true);

        questionObj.text = question;
        questionObj.gameObject.SetActive(true);

        SetPanelActive();
    }

    /// <summary>
    /// A null title keeps whatever text the button had before. Old listeners are removed so actions
    /// from an earlier choice do not fire. The action runs before ClosePanel because the listeners
    /// are added in that order.
    /// </summary>
    private void SetYesButton(EventButtonDetails yesBtn)
    {
        if (yesBtn.buttonTitle != null)
            confirmButtonTitle.text = yesBtn.buttonTitle;
        
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(yesBtn.action);
        confirmButton.onClick.AddListener(ClosePanel);
        

        confirmButton.gameObject.SetActive(true);
    }

    private void SetNoButton(EventButtonDetails noBtn)
    {
        if (noBtn.buttonTitle != null)
            declineButtonTitle.text = noBtn.buttonTitle;

        declineButton.onClick.RemoveAllListeners();
        declineButton.onClick.AddListener(noBtn.action);
        declineButton.onClick.AddListener(ClosePanel);

        declineButton.gameObject.SetActive(true);

    }

    private void SetPanelActive()
    {
        uiAnimation.OpenUIPanel(PanelBG,true, Vector2.down);
    }

    public void ClosePanel()
    {
        uiAnimation.CloseUIPanel(PanelBG, Vector2.down, true, 2000f);
    }

    private void Close()
    {
        uiAnimation.QuickClose(PanelBG, true);
    }
}
