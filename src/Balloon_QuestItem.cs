/*
 * Runs a timed balloon quest item: a child sprite inflates over time while a coroutine counts up
 * ItemScore, and the player scores more the sooner they trigger it. Awake builds four thresholds
 * from TargetTime and ScoreTimeWindow; StartBalloonCountdown starts both the counter and the
 * inflate tween. TriggeredByPlayer turns ItemScore into 1 to 5 points plus one quest progress
 * step. If ItemScore passes TargetTime + ScoreTimeWindow first, SetExplode ends the item without
 * points. SetStartCondition and SetActiveState reset the score, the tweens and the sprites between
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins;

public class Balloon_QuestItem : Pip_QuestItem
{
    /// <summary>
    /// Seconds after TargetTime over which points drop from 4 to 1; the countdown also explodes the
    /// balloon once this window has passed.
    /// </summary>
    public float ScoreTimeWindow = 3f;
    public float TargetTime = 10f;
    /// <summary>
    /// Ascending thresholds that ItemScore is compared against for both points and feedback
    /// sprites.
    /// </summary>
    public float[] targetScore;
    /// <summary>
    /// Indexed by SpriteNum 0 to 4, so it needs five entries while ShowScoreFeeback is on.
    /// </summary>
    public Sprite[] _feedbackSprites;
    public Sprite _balloon;
    public bool ShowScoreFeeback = true;
    public bool _useBalloonMovement = true;

    private SpriteRenderer _balloonSprite;
    public Sprite _oldSPsprite;
    private Coroutine _addTime;
    private bool _isTriggered;

    private void Awake()
    {
        // Thresholds use the inspector values as they stand at Awake; later changes need another
        // call to CalculateTargetScores.
        CalculateTargetScores(TargetTime, ScoreTimeWindow);

        // The balloon is drawn by its own child renderer so it can scale and fade apart from _sp,
        // which shows the feedback sprite.
        GameObject _go = new GameObject();
        _go.transform.parent = transform;
        _go.transform.localPosition = Vector3.zero;

        _balloonSprite = _go.AddComponent<SpriteRenderer>();
        _balloonSprite.sprite = _balloon;
        _balloonSprite.sortingLayerName = "GameAssets";
        _balloonSprite.sortingOrder = 99;
    }

    public void SetStartCondition()
    {
        _isTriggered = false;
        // Slightly negative so a fresh balloon is below every threshold until the countdown starts
        // adding time.
        ItemScore = -0.1f;

        if (_addTime != null) StopCoroutine(_addTime);
        
        // Kills the looping red pulse and scale tweens from StartScaling so they cannot keep
        // running into the next round.
        _balloonSprite.DOKill();
        DOTween.Kill(transform);
        _balloonSprite.transform.DOKill();

        _sp.transform.localScale = Vector3.one;
        _sp.sprite = _oldSPsprite;


        // A pulse killed mid-loop can leave the balloon red, so the color is forced back.
        _balloonSprite.color = Color.white;
        _balloonSprite.transform.localScale = Vector3.one;
        DOTween.Kill(transform);


        if (_questItemHolder != null && _questItemHolder.UIFeedback != null)
        {
            _questItemHolder.UIFeedback.Flicker(BalloonFlicker.None);
            _questItemHolder.UIFeedback.UpdateBalloonCounter(0, 0);
        }

    }

    /// <summary>
    /// Splits the window into quarters. With TargetTime 10 and window 3 this gives 10, 10.75, 11.5
    /// and 12.25.
    /// </summary>
    public void CalculateTargetScores(float _targetTime, float _scoreTimeWindow)
    {
        targetScore = new float[4];
        for (int i = 0; i < 4; i++)
        {
            targetScore[i] = _targetTime + (_scoreTimeWindow / 4) * i;
        }
    }

    public override void SetActiveState(bool _active)
    {
        base.SetActiveState(_active);

        if (_active)
        {
            _sp.DOFade(1f, 0.25f);
            _balloonSprite.DOFade(1f, 0.25f);
            ItemScore = -0.1f;
            _balloonSprite.transform.localScale = Vector3.one;
            

        }
        else
        {
            // An inactive item is dimmed to 25% at once; tweens are killed with the complete flag
            // set before the color and scale are reset.
            _sp.DOFade(0.25f, 0f);
            _balloonSprite.DOKill(true);
            DOTween.Kill(transform, true);
            _balloonSprite.color = Color.white;
            _balloonSprite.DOFade(0.25f, 0f);
            _balloonSprite.transform.localScale = Vector3.one;
        }
    }

    IEnumerator AddTime()
    {
        // Offsets the first loop pass, which adds deltaTime in the same frame.
        ItemScore -= Time.deltaTime;

        while (_isActive)
        {
            ItemScore += Time.deltaTime;

            // From the third threshold on (11.5 with the defaults) the holder flickers and raises
            // the danger event on every frame until the item ends.
            if (ItemScore >= targetScore[2])
            {
                _questItemHolder.UIFeedback.Flicker(BalloonFlicker.All);
                _questItemHolder.StartItemDangeredEvent();
            }

            // Past TargetTime + ScoreTimeWindow (13 with the defaults) the balloon explodes;
            // clearing _isActive ends the loop.
            if (ItemScore > TargetTime + ScoreTimeWindow)
            {
                SetExplode();
                _isActive = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Ends the item without awarding points, and sets _isTriggered so a late TriggeredByPlayer
    /// returns at its guard.
    /// </summary>
    private void SetExplode()
    {
        _questItemHolder.BalloonExplode();

        ShowSpriteFeedback(ItemScore);
        // Blows the balloon up tenfold while fading it out, as the burst effect.
        _balloonSprite.transform.DOScale(10f, 0.25f);
        _balloonSprite.DOFade(0f, 0.5f);

        if (_addTime != null) StopCoroutine(_addTime);

        _questItemHolder.UIFeedback.UpdateBalloonCounter(Pip_QuestController.Instance.ActiveQuest.Delivered, Pip_QuestController.Instance.ActiveQuest.Target);

        _isTriggered = true;

        base.TriggeredByPlayer();
    }

    /// <summary>
    /// Restarts any previous countdown, so calling it twice does not run two counters.
    /// </summary>
    public void StartBalloonCountdown()
    {
        if (_addTime != null) StopCoroutine(_addTime);
        _addTime = StartCoroutine(AddTime());
        _balloonSprite.DOKill(true);
        DOTween.Kill(transform,true);
        _balloonSprite.color = Color.white;
        // The balloon reaches full size when the danger threshold is hit, because StartScaling
        // takes that threshold as its duration in seconds.
        StartScaling(targetScore[2]);
    }
    

    public override void TriggeredByPlayer()
    {
        // Only the first trigger while active counts; an explosion also sets _isTriggered.
        if (!_isActive || _isTriggered) return;

        _isTriggered = true;

        if (_addTime != null) StopCoroutine(_addTime);
        ShowSpriteFeedback(ItemScore);

        // Earlier is better: with the default thresholds, ItemScore 11 falls in (10.75, 11.5] and
        // earns 3 points, and anything above 12.25 earns 1.
        if (ItemScore <= targetScore[0])
        {
            Pip_QuestController.Instance.AddScore(5f);
        }
        else if (ItemScore > targetScore[0] && ItemScore <= targetScore[1])
        {
            Pip_QuestController.Instance.AddScore(4f);
        }
        else if (ItemScore > targetScore[1] && ItemScore <= targetScore[2])
        {
            Pip_QuestController.Instance.AddScore(3f);
        }
        else if (ItemScore > targetScore[2] && ItemScore <= targetScore[3])
        {
            Pip_QuestController.Instance.AddScore(2f);
        }
        else if (ItemScore > targetScore[3])
        {
            Pip_QuestController.Instance.AddScore(1f);
        }

        Pip_QuestController.Instance.AddQuestProgress(1);
        _questItemHolder.UIFeedback.UpdateBalloonCounter(Pip_QuestController.Instance.ActiveQuest.Delivered, Pip_QuestController.Instance.ActiveQuest.Target);

        base.TriggeredByPlayer();
    }

    /// <summary>
    /// Picks the feedback sprite using the same bands as scoring, so SpriteNum equals the points
    /// awarded minus one.
    /// </summary>
    private void ShowSpriteFeedback(float _targetScore = 0)
    {
        if (_addTime != null) StopCoroutine(_addTime);
        _sp.DOKill(true);
        _sp.DOFade(1f, 0.1f);

        if (_targetScore > targetScore[3])
        {
            SpriteNum  = 0;

        }
        if (_targetScore > targetScore[2] && _targetScore <= targetScore[3])
        {
            SpriteNum = 1;
        }
        if (_targetScore > targetScore[1] && _targetScore <= targetScore[2])
        {
            SpriteNum = 2;
        }
        if (_targetScore > targetScore[0] && _targetScore <= targetScore[1])
        {
            SpriteNum = 3;
        }
        if (_targetScore <= targetScore[0])
        {
            SpriteNum = 4;
        }

        if (ShowScoreFeeback)
        {
            _sp.transform.localScale = new Vector3(4f, 4f, 4f);
            // From() makes the sprite start at scale 12 and settle back to the 4 set just above.
            _sp.transform.DOScale(new Vector3(12f, 12f, 12f), 0.65f).SetEase(Ease.OutBack).From();
            _sp.sprite = _feedbackSprites[SpriteNum];
        }
    }

    public override void TriggeredFeedback(float targetScore=0)
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(this.sfx_OnTriggered);
        _balloonSprite.transform.DOKill();
        _balloonSprite.DOKill();
        _balloonSprite.color = Color.white;
        // Pops the balloon by shrinking it to nothing; the fade only runs after a one-second
        // delay.
        _balloonSprite.transform.DOScale(0f, 0.15f).SetEase(Ease.InBack);
        _balloonSprite.DOFade(0f,0.25f).SetDelay(1f);
    }

    /// <summary>
    /// Grows the balloon from 1 to 4 over the given seconds, then pulses it red and slightly larger
    /// on endless yoyo loops until it is killed.
    /// </summary>
    private void StartScaling(float _timeToMaxScale)
    {
 
        _balloonSprite.transform.localScale = Vector3.one;

        _balloonSprite.transform.DOScale(new Vector3(4f, 4f, 4f), _timeToMaxScale).SetEase(Ease.OutBack).OnComplete(() =>
        {
            _balloonSprite.DOColor(Color.red, 0.1f).SetLoops(-1, LoopType.Yoyo);
            _balloonSprite.transform.DOScale(new Vector3(4.1f, 4.1f, 4.1f), 0.15f).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);
        });
        
    }

}
