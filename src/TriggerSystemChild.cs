/*
 * Moves one piece of a triggered mechanism between a rest state and an active state by fading its
 * sprite, rotating it about Z and sliding it, each only when enabled. ResetObject snaps the piece
 * back to the pose captured in Awake and then applies the StartActive state, while Triggered flips
 * the current state. Every change runs through ActivateChildTransition, which may refuse repeats
 * and plays the switch sound except during the reset. TestTransition and ResetTransitions let an
 * editor user preview the active pose and return from it, recapturing the rest pose first.
 */
using UnityEngine;
using DG.Tweening;

public class TriggerSystemChild : MonoBehaviour, TriggerChild {

    public bool _dissapear = true;
    public bool StartActive = true;


    public bool _rotate;
    /// <summary>
    /// Rest values captured in Awake and again by TestTransition; the isOn=false branch of each
    /// transition returns to them.
    /// </summary>
    private float startingAlpha = 1;
    public float transitionFadeTime = 1;
    public Ease fadeEasing = Ease.Linear;
    public  float targetAlpha;

    public float targetAngle = 90.0f;
    private float startingAngle = 0;

    public float transitionTime = 1;
    public Ease rotationEasing = Ease.Linear;

    public bool _slide;
    private Vector2 startingPosition = Vector2.zero;
    public Vector2 targetPosition = Vector2.zero;
    public float transitionSlideTime = 1;
    public Ease slideEasing = Ease.Linear;

    public GameObject _collider;
    public SpriteRenderer graphic;
    public bool CanBeTriggerdMultipleTimes = true;

    public bool IsTestingPostion;

    private bool isActive;
    /// <summary>
    /// True only while ResetObject runs, so the state it applies plays no sound and bypasses the
    /// single-use check.
    /// </summary>
    private bool isFirstActivation;


    private void Awake() {
        Collider2D col = GetComponentInChildren<Collider2D>();
        if (col != null) {
            _collider = col.gameObject;
        }
        graphic = GetComponentInChildren<SpriteRenderer>();

        startingPosition = (Vector2)this.transform.localPosition;
        startingAngle = this.transform.localEulerAngles.z;

        if (graphic != null) {
            startingAlpha = graphic.color.a;
        }
    }

    public void ResetObject () {
        isFirstActivation = true;
        // Completing running tweens before the snap keeps a late tween from moving the piece after
        // the reset.
        this.transform.DOKill(true);
        this.transform.localPosition = startingPosition;
        Vector3 newRotation = new Vector3(this.transform.localRotation.x, this.transform.localRotation.y, startingAngle);
        this.transform.DOLocalRotate(newRotation, 0);

        if (graphic != null) {
            graphic.DOFade(startingAlpha, 0);
        }
        // Example: StartActive true with _dissapear set fades the sprite to targetAlpha and turns
        // the collider off right after the reset, silently.
        isActive = StartActive;

        ActivateChildTransition(isActive);
        isFirstActivation = false;
    }

    public void Triggered () {
        // Each call inverts the last applied state; a request refused in ActivateChildTransition
        // leaves isActive unchanged, so the next call asks for the same state again.
        ActivateChildTransition(!isActive);
    }

    void ActivateChildTransition (bool isOn) {

        

        // With multiple triggers disabled, any request back to the StartActive state after the
        // reset is ignored, so the piece changes only once.
        if (isOn == StartActive && !CanBeTriggerdMultipleTimes && !isFirstActivation) {
            return;
        }
        if (!isFirstActivation) {
            Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Switch_DoorOpen);
        }
        // Each enabled transition runs on its own, with its own duration and easing, so they can
        // finish at different times.
        isActive = isOn;
        if (_dissapear) {
            TransitionDissapear(isOn);
        }

        if (_rotate) {
            TransitionRotate(isOn);
        }

        if (_slide) {
            TransitionSlide(isOn);
        }
    }

    void SetChildActivate () {
        if(_collider) {
            _collider.SetActive(true);
        }
        if (graphic) {
            graphic.gameObject.SetActive(true);
        }
    }

    void SetChildDeActivate () {
        if (_collider) {
            _collider.SetActive(false);
        }
        if (graphic) {
            graphic.gameObject.SetActive(false);
        }
    }

    void SetCollider (bool isActive) {

        if (_collider) {
            _collider.SetActive(isActive);
        }
    }

    void SetChildStateInstantly (bool isOn) {
        ActivateChildTransition(isOn);
    }

    void TransitionDissapear (bool isOn) {

        // The collider follows the fade: it is off while faded to targetAlpha and back on at the
        // start alpha, switched at once rather than when the fade ends.
        if (isOn) {
            if (graphic != null) {
                graphic.DOFade(targetAlpha, transitionFadeTime).SetEase(fadeEasing);
            }
            SetCollider(false);

        } else {
            if (graphic != null) {
                graphic.DOFade(startingAlpha, transitionFadeTime).SetEase(fadeEasing);
            }
            SetCollider(true);

        }
    }

    void TransitionRotate (bool isOn) {
        if (isOn) {
            // FastBeyond360 turns to the exact angle given, so a targetAngle above 360 turns more
            // than a full circle.
            Vector3 targetRotation = new Vector3(this.transform.localRotation.x, this.transform.localRotation.y, startingAngle + targetAngle);
            this.transform.DOLocalRotate(targetRotation, transitionTime, RotateMode.FastBeyond360).SetEase(rotationEasing);
        } else {
            Vector3 targetRotation = new Vector3(this.transform.localRotation.x, this.transform.localRotation.y, startingAngle);
            this.transform.DOLocalRotate(targetRotation, transitionTime, RotateMode.FastBeyond360).SetEase(rotationEasing);
        }

    }

    void TransitionSlide (bool isOn) {

        if (isOn) {
            // targetPosition is an offset from the rest position, not an absolute point.
            this.transform.DOLocalMove(startingPosition +  targetPosition, transitionSlideTime).SetEase(slideEasing);
        } else {
            this.transform.DOLocalMove(startingPosition, transitionSlideTime).SetEase(slideEasing);
        }
    }



    public void ResetTransitions () {

        // Does nothing unless a preview is showing, which pairs it with TestTransition.
        if (!IsTestingPostion) {
            return;
        }

        IsTestingPostion = false;
        isActive = StartActive;

        if (Application.isEditor) {
            if (_dissapear && graphic != null) {
                Color oldColor = Color.white;
                oldColor.a = startingAlpha;
                graphic.color = oldColor;
            }

            if (_rotate) {
                this.transform.localRotation = Quaternion.Euler(this.transform.localRotation.x, this.transform.localRotation.y, startingAngle);
            }

            if (_slide) {
                this.transform.localPosition = startingPosition;
            }
        }
    }

    public void TestTransition () {
        if (IsTestingPostion) {
            return;
        }

        IsTestingPostion = true;
        isActive = !StartActive;

        // The current pose becomes the rest pose, so moving the piece in the editor before
        // previewing changes where it later returns to.
        startingPosition = (Vector2)this.transform.localPosition;
        startingAngle = this.transform.localEulerAngles.z;

        if (graphic != null) {
            startingAlpha = graphic.color.a;
        }
        

        // Values are set directly instead of tweened, and only in the editor; elsewhere only the
        // flags change.
        if (Application.isEditor) {

            if (_dissapear && graphic) {
                Color color = Color.white;
                color.a = targetAlpha;
                graphic.color = color;
            }

            if (_rotate) {
                this.transform.localRotation = Quaternion.Euler(this.transform.localRotation.x, this.transform.localRotation.y, startingAngle + targetAngle);
            }

            if (_slide) {
                this.transform.localPosition = startingPosition + targetPosition;
            }
        }
    }
}
