/*
 * Pulses a bubble with an endless punch-scale tween. While it is active, a collision with a
 * Player-tagged collider plays a squash and fade, after which SetInactive clears the active flag
 * and disables both colliders.
 */
using DG.Tweening;
using UnityEngine;

public class ToxicBubble : MonoBehaviour
{
    public SpriteRenderer _graphic;

    public Collider2D outerCollider, centerCollider;

 
    bool _isActive;



    private void Awake()
    {
        if(!_graphic)        
            _graphic = GetComponentInChildren<SpriteRenderer>();
        
    }

    private void Start()
    {
        SetActive();
    }



    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (_isActive && collision.collider.CompareTag("Player"))
        {
            Triggered();
        }


    }


   
    void SetActive()
    {
        _isActive = true;

        _graphic.transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), 1, 2).SetLoops(-1, LoopType.Yoyo);
    }
    void SetInactive()
    {
        _isActive = false;
        if (outerCollider) outerCollider.enabled = false;
        if (centerCollider) centerCollider.enabled = false;
        _graphic.DOFade(0, 0.15f);
    }

    public void Triggered()
    {
        
        // Stops the endless pulse first so it does not fight the pop tween; a hit during the pop
        // restarts it.
        _graphic.transform.DOKill();
        _graphic.DOFade(0, 0.25f);
        _graphic.transform.DOPunchScale(new Vector3(0.5f, 1.5f, 1.5f), 0.75f, 5).OnComplete(SetInactive);

    }



}
