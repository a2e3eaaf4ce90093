/*
 * Drives a timed balloon quest item that uses ItemScore as its elapsed-time counter.
 * StartBalloonCountdown starts a per-frame coroutine that adds to ItemScore, and it also starts
 * the balloon growing and bobbing. If the player triggers the item, or the time runs past
 * TargetTime + ScoreTimeWindow and the balloon explodes, ShowSpriteFeedback compares ItemScore to
 * four thresholds and picks one of the feedback sprites. SetActiveState and SetStartCondition stop
 * the tweens and restore the start position and look.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TtBalloon : Pip_QuestItem
{
    float[] targetScore;

    public Sprite[] _feedbackSprites;
    public Sprite _balloon;
    public float ScoreTimeWindow = 3f;
    public float TargetTime = 10f;
    public bool ShowScoreFeeback = true;
    public bool _useBalloonMovement = true;

    public Sprite _oldSPsprite;
    SpriteRenderer _balloonSprite;
    Coroutine _addTime;
    Vector3 _startPos;

    void Awake()
    {
        // The start position is recorded here and restored on reset and on deactivation.
        _startPos = transform.position;
        CalculateTargetScores(TargetTime, ScoreTimeWindow);
        GameObject balloon = new GameObject();
        balloon.transform.parent = transform;
        balloon.transform.localPosition = Vector3.zero;
        // The balloon is drawn by a child SpriteRenderer made at runtime, with a high sorting
        // order.
        _balloonSprite = balloon.AddComponent<SpriteRenderer>();
        _balloonSprite.sprite = _balloon;
        _balloonSprite.sortingLayerName = "GameAssets";
        _balloonSprite.sortingOrder = 99;
    }

    public void SetStartCondition()
    {
        _balloonSprite.DOKill();
        this.transform.DOKill();
        _balloonSprite.transform.DOKill();

        _sp.transform.localScale = Vector3.one;
        _sp.sprite = _oldSPsprite;
        _balloonSprite.color = Color.white;
        _balloonSprite.gameObject.transform.localScale = Vector3.one;
        transform.DOKill();
        transform.position = _startPos;
        if(_questItemHolder != null && _questItemHolder.UIFeedback != null)
        _questItemHolder.UIFeedback.Flicker(BalloonFlicker.None);
    }

    public void CalculateTargetScores(float _targetTime, float _scoreTimeWindow)
    {
        targetScore = new float[4];
        for (int i = 0; i < 4; i++)
        {
            // The window is split into four evenly spaced thresholds. For example, TargetTime 10
            // and window 3 give 10, 10.75, 11.5 and 12.25, and the balloon explodes above 13.
            targetScore[i] = _targetTime + (_scoreTimeWindow / 4) * i;
        }
    }

    /// <summary>
    /// Fade Balloon on/off
    /// </summary>
    /// <param name="_active"></param>
    public override void SetActiveState(bool _active)
    {
        base.SetActiveState(_active);

        if (_active)
       {

            _sp.DOFade(1, 0.25f);
         
            _balloonSprite.DOFade(1, 0.25f);
  
            // Counting starts slightly below zero.
            ItemScore = -0.1f;
            _balloonSprite.transform.localScale = Vector3.one;
        }
       else
        {
            this.transform.position = _startPos;
            // An inactive balloon stays visible at a quarter alpha, set instantly.
            _sp.DOFade(0.25f, 0f);


            _balloonSprite.DOKill(true);
            this.transform.DOKill(true);
            _balloonSprite.color = Color.white;
            _balloonSprite.DOFade(0.25f, 0f);
            _balloonSprite.transform.localScale = Vector3.one;

        }
    }

    IEnumerator AddTime()
    {

        // The first frame's delta is subtracted before the loop adds it back.
        ItemScore -= Time.deltaTime;

        while (_isActive)
        {
            ItemScore += Time.deltaTime;

            if (ItemScore >= targetScore[3])
            {
                // Once past the last threshold, the flicker is requested again on every frame.
                _questItemHolder.UIFeedback.Flicker(BalloonFlicker.Last);
            }


            if (ItemScore > (TargetTime + ScoreTimeWindow))
            {
                SetExplode();
                // Clearing _isActive ends the loop and makes later TriggeredByPlayer calls do
                // nothing.
                _isActive = false;
            }
            yield return null;
        }

        yield break;
    }

    void SetExplode()
    {
        _questItemHolder.BalloonExplode();
        ShowSpriteFeedback(ItemScore);
        _balloonSprite.transform.DOScale(10f, 0.25f);
        _balloonSprite.DOFade(0, 0.5f);
    }

    public void StartBalloonCountdown()
    {
        // Any earlier timer is stopped, so only one coroutine adds to ItemScore.
        if(_addTime!=null)
            StopCoroutine(_addTime);
        _addTime = StartCoroutine(AddTime());
        _balloonSprite.DOKill(true);
        this.transform.DOKill(true);
        _balloonSprite.color = Color.white;
        if (_useBalloonMovement){
            // The balloon bobs 4 units up and down every 3 seconds, endlessly, until its tweens
            // are killed.
            this.transform.DOMoveY(this.transform.position.y + 4, 3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        // The balloon reaches full size at the third threshold's value in seconds, for example
        // 11.5.
        StartScaling(targetScore[2]);
    }

    public override void TriggeredByPlayer()
    {
        if (!_isActive) return;
        ShowSpriteFeedback(ItemScore);
        base.TriggeredByPlayer();
    }

    void ShowSpriteFeedback(float _targetScore = 0)
    {
        // Stopping the timer freezes ItemScore at the value being judged.
        if(_addTime!=null)
            StopCoroutine(_addTime);
        _balloonSprite.transform.DOKill();
        _balloonSprite.DOKill();
        if (_targetScore > targetScore[3])
        {
            _sp.DOKill(true);
            _sp.DOFade(1, 0.1f);
            // A later time gives a lower index. In the example thresholds, a time of 11 lands in
            // (10.75, 11.5] and gives sprite 2, while anything at or below 10 gives 4.
            SpriteNum = 0;
        }
        if (_targetScore > targetScore[2] && _targetScore <= targetScore[3]) { SpriteNum = 1; }
        if (_targetScore > targetScore[1] && _targetScore <= targetScore[2]) { SpriteNum = 2; }
        if (_targetScore > targetScore[0] && _targetScore <= targetScore[1]) { SpriteNum = 3; }
        if (_targetScore <= targetScore[0]) { SpriteNum = 4; }
        if (ShowScoreFeeback)
        {
            _sp.transform.localScale = new Vector3(4f, 4f, 4f);
            // From() makes the sprite shrink from 12 down to the 4 set just above.
            _sp.transform.DOScale(new Vector3(12f, 12f, 12f), 0.65f).SetEase(Ease.OutBack).From();
            _sp.sprite = _feedbackSprites[SpriteNum];
        }
    }

    public override void TriggeredFeedback(float targetScore = 0)
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_OnTriggered);
        _balloonSprite.transform.DOKill();
        _balloonSprite.DOKill();
        _balloonSprite.color = Color.white;
        _balloonSprite.transform.DOScale(0, 0.15f).SetEase(Ease.InBack);
        // The balloon collapses quickly but fades only after a one-second delay.
        _balloonSprite.DOFade(0, 0.25f).SetDelay(1f);
    }

    void StartScaling(float _timeToMaxScale)
    {
        _balloonSprite.gameObject.transform.localScale = Vector3.one;
        _balloonSprite.gameObject.transform.DOScale(new Vector3(4f, 4f, 4f), _timeToMaxScale).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // After full size, the balloon flashes red and pulses endlessly until its tweens are
            // killed.
            _balloonSprite.DOColor(Color.red, 0.1f).SetLoops(-1, LoopType.Yoyo); ;
            _balloonSprite.transform.DOScale(new Vector3(4.1f, 4.1f, 4.1f), 0.15f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
        });
    }
}
