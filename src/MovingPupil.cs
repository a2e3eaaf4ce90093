/*
 * Makes a pupil follow the player while the player stays inside this trigger area, and hides it
 * otherwise. Entering grows the pupil's Y scale back to its recorded size. Each stay frame moves
 * the pupil toward the player, within a radius of its start position. Leaving squashes it to zero
 * height, then it is reset and deactivated.
 */
using UnityEngine;
using DG.Tweening;

public class MovingPupil : MonoBehaviour {

    public GameObject chilPupil;
    public float MaximumOffset = 10;

    /// <summary>
    /// World position and scale captured in Awake, before any tween touches the pupil; all offsets
    /// and regrowth are measured from them.
    /// </summary>
    private Vector3 startPostion;
    private Vector3 startScale;
    private bool IsOn;

    private Transform player;

    void Awake() {
        startPostion = chilPupil.transform.position;
        startScale = chilPupil.transform.localScale;
        DisableEye();
    }

    void OnTriggerEnter2D(Collider2D collision) {

        if (collision.CompareTag ("Player") && !IsOn) {
            player = collision.transform;
            EnableEye();
        }
    }

    void OnTriggerExit2D(Collider2D collision) {

        if (collision.CompareTag("Player") && IsOn ) {
            DisableEye();
        }
    }


    void OnTriggerStay2D(Collider2D collision) {
     
        if (collision.CompareTag("Player") && IsOn) {
            UpdateEye();
        }
    }

    void EnableEye() {
        chilPupil.SetActive(true);
        this.IsOn = true;
        // Kills a shrink still running without completing it, so it cannot hide the pupil.
        chilPupil.transform.DOKill();
        chilPupil.transform.DOScaleY(startScale.y, 0.5f).SetEase(Ease.InOutBounce);
    }

    void DisableEye() {
        this.IsOn = false;
        // Completing any running grow first keeps it from overriding the shrink.
        chilPupil.transform.DOKill(true);
        chilPupil.transform.DOScaleY(0.0f, 0.5f).SetEase(Ease.InOutBounce).OnComplete(DisableGraphic);
    }

    void DisableGraphic() {
        chilPupil.transform.position = startPostion;
        chilPupil.SetActive(false);
    }

    void UpdateEye() {
        Vector3 toPlayer = player.position - startPostion;
        // Example: a player 30 units right of start with MaximumOffset 10 puts the pupil 10 units
        // right; nearer players are matched exactly.
        Vector3 targetOffset = Vector3.ClampMagnitude(toPlayer, MaximumOffset);
        chilPupil.transform.position = startPostion + targetOffset;
    }
}
