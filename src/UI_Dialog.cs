/*
 * Runs a singleton dialog box. The colored OpenDialog overloads format hex color codes into the
 * message, and the base overload opens the panel, starts the text reveal and a KeepOpen coroutine.
 * KeepOpen fades and closes the panel once time passes or closing is asked for. CloseDialog,
 * NextPage and CloseDialogPanel can end it early. isOpen, openTime, shouldClosePanel and _keepOpen
 * are shared among these.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_Dialog : Singleton<UI_Dialog>
{
    public CanvasGroup group;
    public TextMeshProUGUI TextField;
    public Image Icon;
    public Color defaultcolor;

    public TextReveal textReveal;

    public float MinStayDuration = 2f;
    public float AutomaticClosetime = 4f;
    public bool ProgressWithTime = true;

    private float openTime;
    private bool isOpen;
    bool shouldClosePanel = true;

    string formattedMessage_step1;
    string formattedMessage_step2;

    /// <summary>
    /// Inserted as format arguments in a first pass so the message's {0}, {1}, {2} become these
    /// tags, whose own placeholders are filled with hex in a second pass.
    /// </summary>
    string tempFormat0 = "</color><color=#{0}>";
    string tempFormat1 = "</color><color=#{1}>";
    string tempFormat2 = "color=#{2}";

    public GameObject mainPanel;

    Color defaultColor = Color.white;

    void Awake()
    {
        textReveal = TextField.gameObject.GetComponent<TextReveal>();
        CloseDialogPanel();
    }

    public void OpenDialog_old(Sprite _icon, string _msg, Color _color)
    {
        string result = string.Format(_msg, colorToHex(_color));
        OpenDialog(_icon, result);
    }

    public void OpenDialog(Sprite _icon, string _msg, Color _colorText, Color _colorIcon)
    {
        string result = string.Format(_msg, colorToHex(_colorText), colorToHex(_colorIcon));
        OpenDialog(_icon, result);
    }

    public void OpenDialog(Sprite _icon, string _msg, Color _colorText)
    {
        // Example: "Hi {1}Bob{0}" with defaultcolor white and red text becomes
        // "</color><color=#FFFFFF>Hi </color><color=#FF0000>Bob</color><color=#FFFFFF>"; _msg may
        // use only {0} to {2} as braces.
        formattedMessage_step1 = string.Format("{0}" + _msg, tempFormat0, tempFormat1, tempFormat2);

        formattedMessage_step2 = string.Format(formattedMessage_step1, colorToHex(defaultcolor), colorToHex(_colorText), colorToHex(_colorText));

        OpenDialog(_icon, formattedMessage_step2);
    }

    Coroutine _keepOpen;
    public void OpenDialog(Sprite _icon, string _msg)
    {
        // A new message clears the old text and stops the old KeepOpen, then restarts the timer.
        if (_keepOpen != null)
        {
            textReveal.ClearTextField();
            StopCoroutine(_keepOpen);
        }

        shouldClosePanel = false;
        openTime = 0f;

        if (!isOpen)
        {
            OpenDialogPanel();
        }
        if (_icon != null)
        {
            Icon.gameObject.SetActive(false);
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }

        textReveal.StartTextReveal(_msg);
        _keepOpen = StartCoroutine(KeepOpen());
    }

    /// <summary>
    /// Alpha is dropped; e.g. (255, 128, 0) gives "FF8000".
    /// </summary>
    public string colorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    IEnumerator KeepOpen()
    {
        // openTime only counts once the text reveal has finished; the dialog stays at least
        // MinStayDuration and until it is asked to close.
        while (!shouldClosePanel || openTime < MinStayDuration)
        {
            // openTime only counts once the reveal is done.
            if (textReveal.IsDone)
            {
                openTime += Time.deltaTime;
                // Without ProgressWithTime only CloseDialog closes the dialog.
                if (openTime > AutomaticClosetime && ProgressWithTime)
                {
                    shouldClosePanel = true;
                }
            }
            yield return null;
        }

        // Marked closed as the fade starts, so a new message opens the panel again.
        isOpen = false;
        group.DOKill(false);
        group.DOFade(0, 0.25f);

        yield return new WaitForSeconds(0.25f);

        CloseDialogPanel();
    }

    public void CloseDialog()
    {
        shouldClosePanel = true;
        // Closes at once only after MinStayDuration of counted time; earlier, KeepOpen sees
        // shouldClosePanel and closes once the minimum is reached.
        if (isOpen && openTime > MinStayDuration)
        {
            CloseDialogPanel();
        }
    }

    private void OpenDialogPanel()
    {
        isOpen = true;
        mainPanel.SetActive(true);
        group.DOKill(true);
        group.DOFade(1, 0.25f);
    }

    private void CloseDialogPanel()
    {
        group.DOKill(false);
        isOpen = false;
        mainPanel.SetActive(false);

        // Also runs at the end of KeepOpen, which then stops its own coroutine.
        if (_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
    }

    public bool DialogIsActive()
    {
        if (isOpen)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void NextPage()
    {
        // With no page left, NextPage closes the panel right away without the fade.
        if (textReveal.HasNextPage())
        {
            textReveal.NextPage();
        }
        else
        {
            CloseDialogPanel();
        }
    }
}
