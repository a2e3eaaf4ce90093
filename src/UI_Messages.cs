/*
 * Shows a creator message chosen by the unlocked-level count, and shows a new-message indicator
 * until that message has been opened. Awake reads the last seen index from the save file and the
 * current index from SaveLoad.LoadNewUnlockedLevels, and Start compares the two to set
 * _hasSeenMessage. OpenDialog either opens the message or pages through it. The KeepUpdated
 * coroutine then waits until the dialog closes or the menu leaves MainMenu/Hidden, and afterwards
 * restores MainMenu.
 */
using System.Collections;
using UnityEngine;

public class UI_Messages : MonoBehaviour
{
    [TextArea]
    public string[] Messages;
    public Sprite Creator_Icon;

    public SpriteRenderer NewMessage_Icon;
    public TMPro.TextMeshPro NewMessage_text;

    int _currentMessage;
    bool _hasSeenMessage;

    UI_ManagerMenu uiMenu;
    Coroutine _keepUpdated;
    UI_Dialog dialog;
    bool _IsDialogActive;

    /// <summary>
    /// -1 means no progress has been saved; with a current index of 0, the message therefore counts
    /// as unseen.
    /// </summary>
    int _lastSeenMessage = -1;
    void Awake()
    {
        uiMenu = GetComponent<UI_ManagerMenu>();
        LoadDialogProgress();
        _currentMessage = GetCurrentLevelMessage();
    }

    void Start()
    {
        dialog = Singleton<UI_Dialog>.Instance;

        if (_lastSeenMessage < _currentMessage)
        {
            _hasSeenMessage = false;
        }
        else
        {
            _hasSeenMessage = true;
        }
        UpdateNewMessageIcon();
    }



    public void OpenDialog()
    {

        // While a dialog is open, further calls only advance its page.
        if (_IsDialogActive)
        {
            dialog.NextPage();
            return;
        }

        if (uiMenu.state != UI_MenuStates.MainMenu && uiMenu.state != UI_MenuStates.Hidden)
            return;


        // An index beyond the array opens nothing and leaves the menu as it is.
        if (_currentMessage < Messages.Length)
        {
            uiMenu.SetUIState(UI_MenuStates.Hidden, false);
            _IsDialogActive = true;
            dialog.OpenDialog(Creator_Icon, Messages[_currentMessage]);

            if (!_hasSeenMessage)
            {
                _hasSeenMessage = true;
                SaveDialogProgress();
            }

            UpdateNewMessageIcon();

            // Stops any earlier watcher first, so only one KeepUpdated loop runs at a time.
            if (_keepUpdated != null)
                StopCoroutine(_keepUpdated);

            _keepUpdated = StartCoroutine(KeepUpdated());

        }
    }


    void UpdateNewMessageIcon()
    {
        NewMessage_text.gameObject.SetActive(!_hasSeenMessage);
    }

    int GetCurrentLevelMessage()
    {
        return SaveLoad.LoadNewUnlockedLevels();
    }

    /// <summary>
    /// Checks once per frame. Leaving the loop closes the dialog, clears the flag and sets the menu
    /// back to MainMenu, even when the loop ended because the menu had switched to another state.
    /// </summary>
    IEnumerator KeepUpdated()
    {
        while (dialog.DialogIsActive() && _IsDialogActive && (uiMenu.state == UI_MenuStates.MainMenu || uiMenu.state == UI_MenuStates.Hidden))
        {
            yield return null;
        }

        StopDialog();
        _IsDialogActive = false;
        uiMenu.SetUIState(UI_MenuStates.MainMenu, false);



    }



    public void StopDialog()
    {
        _IsDialogActive = false;
        dialog.CloseDialog();
    }

    void SaveDialogProgress()
    {
        string filePath = SaveLoad.GetPath() + "?tag=" + "Dialog_Progress";
        // Stores the current index, so on a later launch Start treats that index, and any lower
        // one, as seen.
        ES2.Save(_currentMessage, filePath);
    }



    void LoadDialogProgress()
    {
        string filePath = SaveLoad.GetPath() + "?tag=" + "Dialog_Progress";
        if (ES2.Exists(filePath))
        {
            _lastSeenMessage = ES2.Load<int>(filePath);
        }
    }

}
