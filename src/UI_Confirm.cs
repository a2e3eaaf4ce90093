/*
 * Shows a singleton confirm dialog. Confirm sets icon, topic and message, swaps in the given
 * button actions, animates the panel open and fades the backdrop to 0.6. ClosePanel animates out
 * and hides the backdrop after its fade, unless Confirm reopened the dialog meanwhile. isOpen
 * links the two. EventButton carries a title and action per button.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;

public class UI_Confirm : Singleton<UI_Confirm>
{

    public UI_ManagerMenu ui_manager;
    public UIAnimation ui_Animation;

    //Main
    public GameObject MainPanel;
    public Image BG;
    public Image _Icon;
    public TextMeshProUGUI TopicText;
    public TextMeshProUGUI MessageText;


    public Button ConfirmBtn;
    public TextMeshProUGUI ConfirmText;
    public Button CancelBtn;
    public TextMeshProUGUI CancelText;

    bool isOpen;

    public void Confirm(string message, EventButton _confirmBtn = null, EventButton _cancelBtn = null, string _topic = "", Sprite _img = null)
    {
        if (_img == null)
        {
            _Icon.gameObject.SetActive(false);
        }
        else
        {
            _Icon.gameObject.SetActive(true);
            _Icon.sprite = _img;
        }

        isOpen = true;
        BG.gameObject.SetActive(true);
        // Killing with complete=true finishes this instant fade, so the backdrop starts at alpha 0
        // before fading in below.
        BG.DOFade(0f, 0.001f);
        BG.DOKill(true);

        TopicText.text = _topic;
        MessageText.text = message;

        // Clearing first stops actions from earlier calls from firing again.
        ConfirmBtn.onClick.RemoveAllListeners();
        CancelBtn.onClick.RemoveAllListeners();

        if (_confirmBtn != null)
        {
            // A null title keeps whatever text the button had from the last call.
            if (_confirmBtn.buttonTitle != null)
            {
                ConfirmText.text = _confirmBtn.buttonTitle;
            }
            ConfirmBtn.onClick.AddListener(_confirmBtn.action);
            ui_Animation.OpenButton(ConfirmBtn.gameObject);
        }

        if (_cancelBtn != null)
        {
            if (_cancelBtn.buttonTitle != null)
            {
                CancelText.text = _cancelBtn.buttonTitle;
            }

            CancelBtn.onClick.AddListener(_cancelBtn.action);
        }

        // Added after any supplied cancel action, so that action runs before the panel closes; the
        // confirm button gets no ClosePanel listener.
        CancelBtn.onClick.AddListener(ClosePanel);
        
        ui_Animation.OpenButton(CancelBtn.gameObject);
        ui_Animation.OpenUIPanel(MainPanel, 2000f);

        BG.DOFade(0.6f, 0.75f);
    }

    public void ClosePanel()
    {
        isOpen = false;
        // Stops the fade-in where it is, so the fade-out starts from the current alpha.
        BG.DOKill(false);

        ui_Animation.CloseButton(ConfirmBtn.gameObject);
        ui_Animation.CloseButton(CancelBtn.gameObject);
        ui_Animation.CloseUIPanel(MainPanel, 2000f);
       
        BG.DOFade(0f,0.25f).OnComplete(()=>
            {
                Disable();
            });
    }


    void Disable()
    {
        // Skipped when Confirm ran during the 0.25 s fade-out, so the reopened backdrop stays
        // visible.
        if (!isOpen)
        {
            BG.gameObject.SetActive(false);
        }
    }


}

public class EventButton
{
    public string buttonTitle;
    public GameObject referenceObject;
    public UnityEngine.Events.UnityAction action;
    public bool Deactivated;
}
