/*
 * Raises OnTriggered when a Player-tagged collider touches this 2D trigger, in one of three modes
 * chosen by type: OneShot fires on entry, Stay fires after the player has stayed
 * TimeBeforeTriggered seconds while the sprite fades out, and Exit fires when a collider leaves.
 * _playerIsInTrigger links entry, the Stay coroutine and exit, and particle emission follows the
 * component's enabled state.
 */
using System.Collections;
using UnityEngine;

public class Pip_QuestTrigger : MonoBehaviour
{
    public delegate void TriggerAction();

    public event TriggerAction OnTriggered;

    public TriggerType type;
    public float TimeBeforeTriggered = 1f;
    private bool _playerIsInTrigger;
    private float timer;
    private SpriteRenderer localSprite;
    private Color localColor;
    private ParticleSystem ps;
    private ParticleSystem.EmissionModule emission;

    void Awake()
    {
        localSprite = GetComponent<SpriteRenderer>();
        localColor = Color.white;

        ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            emission = ps.emission;
            emission.enabled = false;
        }
    }

    void OnEnable()
    {
        if (ps != null)
            emission.enabled = true;

        localColor = Color.white;

        if (localSprite != null)
            localSprite.color = localColor;
    }

    void OnDisable()
    {
        if (ps != null)
            emission.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
         OnEnter(collision);
    }

    void OnEnter(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _playerIsInTrigger = true;
            localColor = Color.white;

            if (localSprite != null)
                localSprite.color = localColor;

            if (type == TriggerType.Stay)
            {
                timer = 0;
                StartCoroutine(OnStay(collision));
            }
            else if (type == TriggerType.OneShot)
            {
                if (OnTriggered != null)
                    OnTriggered();
            }
        }
    }

    /// <summary>
    /// Catches a player who is already inside when the trigger starts and so never produced an
    /// enter callback; the flag stops this from running on every physics step.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (!_playerIsInTrigger)
        {
            OnEnter(collision);
        }
    }

    IEnumerator OnStay(Collider2D collision)
    {
        // Once it fires, the coroutine ends but the flag stays set, so Stay fires again only after
        // the player exits and re-enters.
        while (_playerIsInTrigger)
        {
            if (timer < TimeBeforeTriggered)
            {
                timer += Time.deltaTime;
                // Alpha falls from 1 toward 0 as timer grows: with TimeBeforeTriggered 2 and timer
                // 0.5, alpha is 0.75. With TimeBeforeTriggered at 0 or below, the first pass fires
                // at once and the division is never reached.
                localColor.a = (TimeBeforeTriggered - timer)/TimeBeforeTriggered;

                if (localSprite != null)
                    localSprite.color = localColor;
            }
            else
            {
                if (_playerIsInTrigger)
                {
                    if (OnTriggered != null)
                        OnTriggered();

                    yield break;
                }
            }

            yield return null;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Exit mode fires for any collider, with no tag check, and leaves the flag and timer
        // unchanged.
        if (type == TriggerType.Exit)
        {
            if (OnTriggered != null)
                OnTriggered();
        }
        else if (collision.CompareTag("Player"))
        {
            _playerIsInTrigger = false;
            timer = 0;
            // Ends a running Stay countdown, so leaving before the time is up never fires.
            StopAllCoroutines();
        }
    }
}
