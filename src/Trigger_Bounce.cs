/*
 * Turns a collider into a bounce pad: when the player hits it while flying, the player is pushed
 * along a fixed angle and the pad's sprite plays a squash punch. Awake finds the sprite and, if it
 * sits on the pad itself, moves a copy onto a new child so the punch scales the child and not the
 * pad's own transform. A bounce then locks out further bounces until the punch finishes, or for
 * half a second with the collider off when there is no sprite.
 */
using UnityEngine;
using DG.Tweening;

public class Trigger_Bounce : MonoBehaviour {

    private GameObject graphic;

    //Bounce Vars
    private Vector3 wDirection;
    private bool CanBounce = true;
    public bool VariableUpDownDirection = true;

    public float BounceStrenght = 2000;
    private float ScaleFactor = 6000;
    public bool AutoBounce;
    [Range(0, 359)]
    public float BounceDirection = 90.0f;

    public bool PreventVelocityCollision;

    //debugger
    private Vector3 direction = Vector3.zero;
    private Collider2D localCollider;

    private Vector3 rotationValue;


    void Awake() {
        localCollider = GetComponent<Collider2D>();
        if (!IsGraphicChild()) {
            SetGraphicAsChild();
        }
    }

    /// <summary>
    /// Returns false only when the pad has its own renderer, which tells Awake to copy it; a
    /// renderer on a child or, failing that, anywhere under the parent is used in place. With none
    /// found, graphic stays null and later code skips the punch.
    /// </summary>
    private bool IsGraphicChild() {
        SpriteRenderer rendererOfSelf = GetComponent<SpriteRenderer>();
        if (rendererOfSelf != null) {
            graphic = rendererOfSelf.gameObject;
            return false;
        }


        SpriteRenderer rendererofChild = GetComponentInChildren<SpriteRenderer>();
        if (rendererofChild != null) {
            graphic = rendererofChild.gameObject;
            return true;
        }


        // A pad at the scene root has no parent to look in.
        rendererofChild = transform.parent ? transform.parent.GetComponentInChildren<SpriteRenderer>() : null;
        if (rendererofChild != null) {
            graphic = rendererofChild.gameObject;
            return true;
        }
        return true;
  
    }

    private void SetGraphicAsChild () {

        if (graphic == null) {
            return;
        }

        GameObject newGraphic = new GameObject();
        newGraphic.transform.parent = this.transform;
        newGraphic.transform.localPosition = Vector3.zero;
        newGraphic.transform.rotation = graphic.transform.rotation;
        newGraphic.transform.localScale = Vector3.one;

        SpriteRenderer oldSpriteRenderer = graphic.GetComponent<SpriteRenderer>();
        SpriteRenderer newSpriteRenderer = newGraphic.AddComponent<SpriteRenderer>();
        newSpriteRenderer.sprite = oldSpriteRenderer.sprite;
        newSpriteRenderer.material = oldSpriteRenderer.material;
        newSpriteRenderer.sortingLayerName = oldSpriteRenderer.sortingLayerName;
        newSpriteRenderer.sortingOrder = oldSpriteRenderer.sortingOrder;

        // The original renderer is hidden rather than removed, which leaves the copy as the only
        // visible sprite.
        oldSpriteRenderer.enabled = false;
        graphic = newGraphic;
    }

    void CalculateDirection() {
        // The angle turns the up vector counterclockwise about Z and then into world space: 0
        // points up, 90 points left, and the pad's own rotation is added.
        Quaternion qForward = Quaternion.AngleAxis(BounceDirection, Vector3.forward);
        Vector3 vForward = qForward * Vector3.up;

        wDirection = transform.TransformDirection(vForward);
    }

    // Use this for initialization
    void Start() {
        CalculateDirection();
    }

    void OnDrawGizmos() {
        CalculateDirection();
        // Arrow length scales with strength; the default 2000 draws an arrow 4 units long.
        DrawArrow.ForGizmo(transform.position, wDirection * (BounceStrenght / 500.0f), 0.25f, 20.0f);
    }

    private void ReactivateBounce () {

        CanBounce = true;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (CanBounce && coll.gameObject.CompareTag("Player") &&
            GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight) {
            CanBounce = false;
            Invoke("ReactivateBounce", 1.0f);

            if(PreventVelocityCollision) {
                GameManager.gameManager.localCharacter.DontBounce = true;
            }

            if(gameObject.CompareTag("Gameplay_Bounceable")) {
                Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.MushroomBounce);
            }


            if (graphic) {
                graphic.transform.DOKill(true);
            }

            Vector2 bounceDirection;
            bounceDirection = wDirection;

            // Keeps the angle's sideways part but sets the vertical sign by where the player is: a
            // player centre below the contact point is sent down, otherwise up.
            if (VariableUpDownDirection) {
           
                if(coll.collider.transform.position.y < coll.contacts[0].point.y) {
                    if (bounceDirection.y > 0) {
                        bounceDirection.y *= -1.0f;
                    }
                } else {
                    if(bounceDirection.y < 0) {
                        bounceDirection.y *= -1.0f;
                    }
                }

            }

            coll.gameObject.GetComponent<FlightControlled>().DoBounce(bounceDirection, BounceStrenght);
            // Example: strength 2000 over ScaleFactor 6000 gives 0.33, clamped to 0.25, so the
            // sprite punches by -0.25 in X and +0.25 in Y.
            float valueX = Mathf.Clamp(BounceStrenght / ScaleFactor, 0, 0.25f);
            Vector3 punchValue = new Vector3(-valueX, valueX, 1);

            // DontBounce is cleared after 0.25 s whether or not this pad set it.
            Invoke ("EnableCharacterBounce", 0.25f);
            // The pad re-arms through SetTrigger, either after 0.5 s with its collider off when it
            // has no sprite, or when the one-second punch ends; the earlier one-second
            // ReactivateBounce also sets CanBounce.
            if (!graphic) {
                Invoke("SetTrigger", 0.5f);
                localCollider.enabled = false;
                CanBounce = false;
            } else {

                graphic.transform.localScale = Vector3.one;
                graphic.transform.DOPunchScale(punchValue, 1, 6, 0.5f).OnComplete(SetTrigger);
                this.CanBounce = false;
            }

        

        }
    }

    private void EnableCharacterBounce () {
        GameManager.gameManager.localCharacter.DontBounce = false;
    }

    void SetTrigger () {
        localCollider.enabled = true;
        CanBounce = true;
    }

    /// <summary>
    /// Loops a gentle squash forever with a random period of 2 to 5 seconds, each yoyo reversing
    /// the punch.
    /// </summary>
    void EnableAutoBounce () {
        graphic.transform.DOKill(true);
        rotationValue = new Vector3(0, 0, 25);
        Vector3 punchValue = new Vector3(-0.2f, 0.2f, 1);
        float durationValue = Random.Range(2f, 5f);
        graphic.transform.localScale = Vector3.one;
        graphic.transform.DOPunchScale(punchValue, durationValue, 1, 0.1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
    }
}
