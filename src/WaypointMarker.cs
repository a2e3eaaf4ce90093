/*
 * Points a UI arrow at the current time-trial balloon. Init caches the marker's RectTransform and
 * child Image, clears old subscriptions, loads the next balloon and subscribes to the quest-item
 * events. Each ShowWayPoint call hides the marker when the balloon is near screen centre,
 * otherwise pins it near the screen edge, then scales it by the player's distance and rotates it
 * toward the balloon. Flicker turns the image into a looping red pulse until a new balloon is
 * chosen or the balloon comes into view.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Let's the user know where the next balloon is located.
/// </summary>
public class WaypointMarker : MonoBehaviour {
    public QuestItem_Holder _QuestHolder;
    public Balloon_QuestItem _BalloonNext;
    public RectTransform _MyRect;
    public RectTransform _Target;
    Image _MyImg;
    bool _Show;
    bool _flickerOn;

    /// <summary>
    /// Unsubscribing here lets Init subscribe afresh, so repeated Init calls don't stack handlers;
    /// DOKill(true) completes running tweens instantly before removing them.
    /// </summary>
    public void ResetObject() {
        _QuestHolder = Pip_QuestController.Instance.GetQuestItemHolder(QuestType.TimeTrial);
        QuestItem_Holder.GetQuestItem -= GetNextBalloon;
        QuestItem_Holder.ItemDangered -= Flicker;


        _MyImg.DOKill(true);
        _Target.transform.DOKill(true);
    }
    public void Init() {
        // The image is fetched before ResetObject because ResetObject kills tweens on it.
        _MyRect = transform.GetComponent<RectTransform>();
        _MyImg = transform.GetComponentInChildren<Image>();

        ResetObject();
        GetNextBalloon();

        QuestItem_Holder.GetQuestItem += GetNextBalloon;
        QuestItem_Holder.ItemDangered += Flicker;
    }
    void GetNextBalloon() {
        // A new balloon clears the flicker guard and the kill stops any red loop, letting the next
        // danger event start one.
        _flickerOn = false;

        _MyImg.DOKill(true);
        if (_QuestHolder != null) {

            var bal = _QuestHolder.GetCurrentBalloon();

            if (bal != null) {
                _BalloonNext = _QuestHolder.GetCurrentBalloon().GetComponent<Balloon_QuestItem>();
            }
            else {
                 _BalloonNext = null;
            }


            _MyImg.DOColor(Color.white, 0.5f).SetLoops(0, LoopType.Yoyo);
        }
    }
    void Flicker() {
        // The guard keeps repeated danger events from restarting the endless red pulse.
        if (_flickerOn) {
            return;
        }

        _flickerOn = true;
        _MyImg.DOKill(true);
        _MyImg.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo);

    }
    public void ShowWayPoint() {
        if (_BalloonNext == null) {
            _Show = false;
            return;
        }



        Vector2 pos = _BalloonNext.transform.position;
        float distance = Vector2.Distance(pos, GameManager.gameManager.localCharacter.transform.position);
        Vector2 screenPos = Camera.main.WorldToViewportPoint(pos);
        bool wasShowing = _Show;

        // A balloon inside the middle 0.35–0.65 viewport box is treated as visible, so the marker
        // is hidden.
        if (screenPos.x >= .35f && screenPos.x <= 0.65f && screenPos.y >= 0.35f && screenPos.y <= 0.65f) {

            _Show = false;
            // The kill ends any red flash, so the next danger event may start a new one.
            _flickerOn = false;
            _MyImg.DOKill(true);
            _MyImg.DOFade(0, .1f);
            _MyImg.DOColor(Color.white, 0.5f).SetLoops(0, LoopType.Yoyo);
        }
        else {
            _Show = true;
            // Off-centre balloons are pinned inside 0.15–0.85; a balloon at viewport (1.4, 0.5)
            // places the marker at (0.85, 0.5).
            screenPos.x = Mathf.Clamp(screenPos.x, .15f, 0.85f);
            screenPos.y = Mathf.Clamp(screenPos.y, 0.15f, 0.85f);

            _MyRect.anchorMin = screenPos;
            _MyRect.anchorMax = screenPos;
        }

        // The distance is divided by 35 and limited to 1–5: 70 units scale the marker by 2, 20
        // units stay at 1, 200 units cap at 5.
        distance = Mathf.Clamp((distance / (35f)), 1f, 5f);
        _MyRect.transform.localScale = new Vector3(distance, distance, distance);
        //rotate

        Vector2 direction = _BalloonNext.transform.position - GameManager.gameManager.localCharacter.transform.position;
        // Subtracting 90 degrees aims the graphic's up axis at the balloon: a balloon straight
        // above gives 0, one to the right gives -90.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        _Target.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // Fades run only when visibility flips, so calls that leave it unchanged don't restart
        // them.
        if (wasShowing != _Show) {
            _MyImg.DOKill(true);
            _Target.transform.DOKill(true);

            if (_Show) {
                _MyImg.DOFade(1, .1f).SetLoops(0, LoopType.Yoyo);
            }
            else {
                _MyImg.DOFade(0, .1f);
            }
        }




    }
    /// <summary>
    /// The events are static, so leaving the handlers attached would keep this disabled marker
    /// reacting.
    /// </summary>
    private void OnDisable() {
        QuestItem_Holder.GetQuestItem -= GetNextBalloon;
        QuestItem_Holder.ItemDangered -= Flicker;

    }
}
