/*
 * Shows a result panel with the current run time and, when given, the best time. SetData stores
 * the values first; OpenPanel then runs a coroutine that fills the texts and fades and slides the
 * panel in. After a second it pops in the leaderboard button and either stamps a new best or shows
 * the old one. ClosePanel stops that coroutine, hides the button and fades the canvas group out,
 * and Start calls it so the panel begins invisible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UI_LeaderboardPanel : MonoBehaviour
{
    public Button _LeaderboardsButton;
    public CanvasGroup _mainCanvasGroup;
    public TextMeshProUGUI _currentTime, _bestTime;
    public TextMeshProUGUI _currentTimeHeader, _bestTimeHeader;
    public Image _BestTimeStamp;

    Coroutine _openPanel = null;
    float _newCurrent = 0.0f;
    float _newBest = 0.0f;

    void Awake()
    {
        _mainCanvasGroup = this.GetComponent<CanvasGroup>();
    }

    void Start()
    {
        ClosePanel(true);
    }

    /// <summary>
    /// With _quick the alpha drops to 0 at once instead of fading over 0.25s.
    /// </summary>
    public void ClosePanel(bool _quick = false)
    {
        if(_openPanel != null)
        {
            StopCoroutine(_openPanel);
        }
        _LeaderboardsButton.rectTransform().DOKill(true);
        _LeaderboardsButton.gameObject.SetActive(false);
        if (!_quick)
        {
            _mainCanvasGroup.DOFade(0, 0.25f);
        }
        else
        {
            _mainCanvasGroup.alpha = 0;
        }
    }

    public void OpenPanel()
    {
        // A current time of zero or less, including values over 10000 that SetData zeroes, closes
        // the panel at once instead of opening it.
        if(_newCurrent <= 0.0f)
        {
            if(_openPanel != null)
            {
                StopCoroutine(_openPanel);
            }
            ClosePanel(true);
            return;
        }

        if (_openPanel != null)
        {
            StopCoroutine(_openPanel);
        }
        _openPanel = StartCoroutine(OpenPanelSequence());
    }

    IEnumerator OpenPanelSequence()
    {
        // A best of -1, the SetData default, means no earlier best exists, so the current time is
        // labelled "Best" and the best line is hidden.
        if(_newBest > -1.0f)
        {
            _bestTimeHeader.gameObject.SetActive(true);
            _bestTimeHeader.text = "Best";
            _currentTimeHeader.text = "Time";
        }
        else
        {
            _currentTimeHeader.text = "Best";
            _bestTimeHeader.gameObject.SetActive(false);
            _bestTime.DOFade(0, 0.0f);
        }

        if(_newCurrent > 0.0f)
        {
            // Only seconds and milliseconds are printed, so 75.25 seconds shows "15s:250" and the
            // whole minute is dropped.
            TimeSpan t = TimeSpan.FromSeconds(_newCurrent);
            string formatted = string.Format("{0:D2}s:{1:D3}", t.Seconds, t.Milliseconds);
            _currentTime.text = formatted;
        }
        else
        {
            _currentTime.text = "No Score";
        }

        _LeaderboardsButton.rectTransform().DOKill(true);
        _mainCanvasGroup.DOKill(true);
        _mainCanvasGroup.DOFade(1, 0.25f);


        this.transform.rectTransform().DOKill(true);
        // From() makes the panel slide from world x 200 to where it already sits.
        this.transform.rectTransform().DOMoveX(200, 0.5f).From();
        _BestTimeStamp.DOFade(0, 0);

        // wait for panel to go in
        yield return new WaitForSeconds(1.0f);

        // show leaderboard button
        _LeaderboardsButton.gameObject.SetActive(true);
        _LeaderboardsButton.rectTransform().DOScaleY(0, 0.5f).From();



        if(_newBest > -1.0f)
        {
            // A time lower than the best counts as a new record: the stamp fades and scales in
            // while the best text stays hidden. Otherwise the older best is shown in the same
            // format.
            if(_newCurrent < _newBest)
            {
                // show stamp
                _bestTime.DOFade(0, 0.0f);
                _BestTimeStamp.DOFade(1, 0.75f);
                _BestTimeStamp.transform.DOScale(2, 1.0f).From();
            }
            else
            {
                _bestTime.DOFade(1, 0.0f);
                // set score to best time
                TimeSpan t = TimeSpan.FromSeconds(_newBest);
                string formatted = string.Format("{0:D2}s:{1:D3}", t.Seconds, t.Milliseconds);
                _bestTime.text = formatted;
            }
        }

        yield break;
    }

    public void SetData(float _current, float _best = -1.0f)
    {
        // Anything above 10000 seconds counts as no score and is stored as 0.
        if (_current > 10000)
        {
            _current = 0.0f;
        }
        _newCurrent = _current;
        _newBest = _best;
    }
}
