/*
 * Sends a currency pickup after TimeToLive seconds: it fades and flies to the top-right corner of
 * the view, then adds Value to soft currency and deactivates itself.
 */
using UnityEngine;
using DG.Tweening;
using static Globals;

public class Currency_InLevel : MonoBehaviour {

    public float TimeToLive = 1.0f;
    public int Value = 1;

    private Vector3 _target;

    private SpriteRenderer sp;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // StartLife runs TimeToLive seconds after Init, which Start calls.
        Invoke("StartLife", TimeToLive);
        sp = GetComponentInChildren<SpriteRenderer>();
    }

    void GetTargetPosition()
    {
        // Viewport (1,1) is the top-right corner; a depth of minus the camera's z places the point
        // at world z 0.
        _target = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, -Camera.main.transform.position.z));
    }

    void StartLife()
    {
        this.GetTargetPosition();
        sp.DOFade(0.0f, 1.0f);
        transform.DOMove(_target, 1.0f, false).OnComplete(() => { Disable(); });
    }

    void Disable()
    {       
        GameGlobals.ui_perm.ui_currency.AddSoftCurrency(this.Value);
        gameObject.SetActive(false);
    }
}
