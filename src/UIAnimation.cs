/*
 * Slides UI panels in and out along a direction with DOTween, scales buttons up and down, and
 * toggles a camera blur through messages. Opening places the panel amount units off centre on the
 * side it comes from and tweens it to the origin. Closing tweens it out the other way and, on
 * completion, may deactivate it and turn off blur. Each move first kills the panel's running
 * tweens, so a new call takes over from wherever the last one stopped.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimation : MonoBehaviour
{

    [SerializeField]
    AnimationCurve openPanelCurve;
    [SerializeField]
    AnimationCurve closePanelCurve;
    [SerializeField]
    float OpenTime = 0.5f;
    public Ease openEasing = Ease.InOutBack;
    [SerializeField]
    float Closetime = 0.4f;
    public Ease closeEasing = Ease.InBack;

    public float openTime
    {
        get { return OpenTime; }
    }

    public AnimationCurve OpenPanelCurve
    {
        get { return openPanelCurve; }
    }

    public float closeTime
    {
        get { return Closetime; }
    }

    public AnimationCurve ClosePanelCurve
    {
        get { return closePanelCurve; }
    }

    void Awake()
    {
        // A global DOTween setting: tweens created afterwards ignore Time.timeScale, so panels
        // still move while the game is paused at scale 0.
        DOTween.defaultTimeScaleIndependent = true;
    }

    public void OpenUIPanel(GameObject panel, float _amount = 2000)
    {
        this.OpenPanel(panel, Vector2.up, _amount, false);
    }
    public void OpenUIPanel(GameObject panel, bool blurOn)
    {
        this.OpenPanel(panel, Vector2.up, 2000f, blurOn);
    }
    public void OpenUIPanel(GameObject panel, bool blurOn, Vector2 direction)
    {
        this.OpenPanel(panel, direction, 2000, blurOn);
    }

    void OpenPanel(GameObject panel, Vector2 direction, float amount = 2000f, bool blurOn = false)
    {
        if (!panel)
        {
            return;
        }
        
        // Kills without completing, so an interrupted close stops in place and its completion step
        // never runs.
        panel.transform.DOKill(false);
        // A panel already open at rest is left alone.
        if (panel.transform.localPosition == Vector3.zero && panel.activeSelf == true)
        {
            return;
        }
        panel.SetActive(true);
        // Up starts at -amount, e.g. 2000 below, and rises to 0; a direction other than the four
        // axes activates the panel in place without a tween.
        if (direction == Vector2.up)
        {
            panel.transform.localPosition = new Vector3(0, 0 - amount, 0);
            panel.transform.DOLocalMoveY(0, openTime, false).SetEase(openEasing);
        }
        else if (direction == Vector2.down)
        {
            panel.transform.localPosition = new Vector3(0, 0 + amount, 0);
            panel.transform.DOLocalMoveY(0, openTime, false).SetEase(openEasing);
        }
        else if (direction == Vector2.right)
        {
            panel.transform.localPosition = new Vector3(0 + amount, 0, 0);
            panel.transform.DOLocalMoveX(0, openTime, false).SetEase(openEasing);
        }
        else if (direction == Vector2.left)
        {
            panel.transform.localPosition = new Vector3(0 - amount, 0, 0);
            panel.transform.DOLocalMoveX(0, openTime, false).SetEase(openEasing);
        }
        
        Blur(blurOn);
    }

    public void QuickOpen(GameObject panel, bool blurOn)
    {
        panel.transform.DOKill(false);
        panel.transform.localPosition = new Vector3(0,0,0);
        panel.SetActive(true);
        Blur(blurOn);
    }

    public void Blur(bool on)
    {
        if (on)
        {
            // DontRequireReceiver lets the message pass silently when no camera component handles
            // it.
            Camera.main.SendMessage("EnableBlur", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Camera.main.SendMessage("DisableBlur", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void CloseUIPanel(GameObject panel, float amount = 2000f)
    {
        // These overloads leave the panel active after it slides out, so it stays off screen and a
        // later open slides it back, since it is no longer at the origin.
        this.ClosePanel(panel, Vector2.down, false, false, amount);
    }
    public void CloseUIPanel(GameObject panel, Vector2 Direction, float amount = 2000f)
    {
        this.ClosePanel(panel, Direction, false, false, amount);
    }
    public void CloseUIPanel(GameObject panel, Vector2 Direction, bool BlurOff, float amount = 2000f)
    {
        this.ClosePanel(panel, Direction, BlurOff, false, amount);
    }
    public void CloseUIPanel(GameObject panel, Vector2 Direction, bool BlurOff, bool DisablePanel, float amount = 2000f)
    {
        this.ClosePanel(panel, Direction, BlurOff, DisablePanel, amount);
    }

    public void QuickClose(GameObject panel, bool BlurOff)
    {
        // Skips the tween: the panel is deactivated at once, and blur is turned off if asked.
        this.DisablePanel(panel, BlurOff, true);
    }

    void ClosePanel(GameObject panel, Vector2 direction, bool blurOff, bool disablePanel, float amount = 2000f)
    {
        // An inactive panel is ignored, so no tween runs and its blur is not turned off.
        if (!panel || !panel.activeSelf)
        {
            return;
        }

        panel.transform.DOKill(false);

        // Down slides to -amount and up to +amount; any other direction starts no tween, so
        // DisablePanel is never called.
        if (direction == Vector2.down)
        {
            panel.transform.DOLocalMoveY(-amount, closeTime, false).SetEase(closeEasing).OnComplete(() => DisablePanel(panel, blurOff, disablePanel));
        }
        else if (direction == Vector2.up)
        {
            panel.transform.DOLocalMoveY(amount, closeTime, false).SetEase(closeEasing).OnComplete(() => DisablePanel(panel, blurOff, disablePanel));
        }
        else if (direction == Vector2.right)
        {
            panel.transform.DOLocalMoveX(amount, closeTime, false).SetEase(closeEasing).OnComplete(() => DisablePanel(panel, blurOff, disablePanel));
        }
        else if (direction == Vector2.left)
        {
            panel.transform.DOLocalMoveX(-amount, closeTime, false).SetEase(closeEasing).OnComplete(() => DisablePanel(panel, blurOff, disablePanel));
        }
    }

    void DisablePanel(GameObject panel, bool blurOff, bool disablePanel)
    {
        if (disablePanel)
        {
            panel.SetActive(false);
        }
        if (blurOff)
        {
            this.Blur(false);
        }
    }

    public void OpenButton(GameObject panel)
    {
        if (!panel)
        {
            return;
        }
        panel.SetActive(true);
        // Kills with completion, so a running scale tween jumps to its end before the new tween to
        // scale 1 starts.
        panel.transform.DOKill(true);
        panel.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }
    public void CloseButton(GameObject panel)
    {
        if (!panel)
        {
            return;
        }
        panel.transform.DOKill(true);
        // The object shrinks to zero but stays active.
        panel.transform.DOScale(0, 0.5f).SetEase(Ease.OutBack);
    }

    public void SetCloseState(GameObject panel)
    {
        // Sets scale to zero at once, so OpenButton grows the object from nothing.
        panel.transform.localScale = Vector3.zero;
    }
}
