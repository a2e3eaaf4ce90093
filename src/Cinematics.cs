/*
 * Runs letterbox cinematics by sliding a top and a bottom bar with DOTween and showing cinematic
 * content. Opening moves the bars back to the anchors stored in Awake, loads content from the
 * given options, and can zoom the ProCamera2D and add a focus target. Closing collapses the bars
 * to the screen edges and disables the content; if the options from the previous open ask for it,
 * it also zooms back and removes the focus target. The options passed to each call are kept in
 * activeOptions for the next close and for TextChangeLine. When a bar tween finishes, checkState
 * snaps the bars shut if the cinematic has been closed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class Cinematics : MonoBehaviour {
    
    public enum CinematicState { open, close };

    public RectTransform TopBar;
    public RectTransform BottomBar;

    public float openDuration = 0.5f;
    public float closeDuration = 0.5f;
    public Ease transitionEasing = Ease.OutBack;

    /// <summary>
    /// The anchors stored here are the open positions; the closed positions keep only their x and
    /// pin y to 1 for the top bar and 0 for the bottom bar.
    /// </summary>
    private Vector2 anchorMax_Top;
    private Vector2 anchorMin_Top;
    private Vector2 anchorMax_Bottom;
    private Vector2 anchorMin_Bottom;

    public CinematicState cinematicState = CinematicState.close;
    public CinematicContent content;

    private CinematicContentOptions activeOptions;
    private float previousZoomAmount = 1.0f;
    /// <summary>
    /// Marks whether each bar has been sent toward open; TransitionBars does not animate a bar that
    /// is already marked.
    /// </summary>
    private bool topActive;
    private bool bottomActive;
    /// <summary>
    /// True from an open until a close starts; checkState reads it to decide whether to snap the
    /// bars closed.
    /// </summary>
    public bool IsActive;
    private bool IsTransitioning;
    private bool IsCancelled;
    /// <summary>
    /// Holds the screen height in world units recorded just before a zoom-in; zero means there is
    /// no zoom to undo.
    /// </summary>
    private float previousZoomWorldSize;

    // Use this for initialization
    void Awake () {
        // Awake must capture these before Start's close moves the anchors.
        anchorMax_Top = TopBar.anchorMax;
        anchorMin_Top = TopBar.anchorMin;
        anchorMax_Bottom = BottomBar.anchorMax;
        anchorMin_Bottom = BottomBar.anchorMin;
    }

    void Start()
    {
        // Start marks everything active so that the close branch of TransitionBars, which needs
        // IsActive, animates the bars from their scene positions to closed.
        IsActive = true;
        topActive = true;
        bottomActive = true;
        content.DisableContent();
        SetCinematic(CinematicState.close);
    }

    public void SetCinematic(CinematicState _state)
    {
        SetCinematic(_state, null);
    }

    public void SetCinematic(CinematicState _state, CinematicContentOptions _options)
    {
        cinematicState = _state;
        switch (_state)
        {
            case CinematicState.open:
                if(GameManager.gameManager.localCharacter.flightState != FlightControlled.Flight_States.flight)
                {
                }

                if (_options != null)
                {
                    TransitionBars(true, openDuration, _options.TopBar, _options.BottomBar);
                }
                else
                {
                    TransitionBars(true, openDuration, true, true);
                }

                if (_options != null)
                {
                    content.LoadContent(_options);
                    // The camera zooms and gets a focus target only when ZoomAmount differs from
                    // 1.0.
                    if(_options.ZoomAmount != 1.0f)
                    {
                        CinematicZoom(_options);
                        CinematicFocusPoint(true,_options);
                    }
                }
                else
                {
                    content.DisableContent();
                }
                
                break;
            case CinematicState.close:
                if (GameManager.gameManager.localCharacter.flightState != FlightControlled.Flight_States.flight)
                {
                }
                // This still holds the options from the previous open, because activeOptions is
                // replaced only after the switch.
                if(activeOptions != null)
                {
                    if (activeOptions.ZoomBackOnExit)
                    {  
                        CinematicZoomOut(0.25f);
                        previousZoomAmount = 0.0f;
                        CinematicFocusPoint(false, activeOptions);
                    }
                }
                
                TransitionBars(false, closeDuration, true, true);
                content.DisableContent();
                break;
            default:
                break;
        }
        // These lines leave activeOptions equal to _options, so a close without options clears it.
        activeOptions = null;
        if(_options != null)
        {
            activeOptions = _options;
        }

    }

    public void CancelCinematic()
    {
        IsCancelled = true;
    }

    public void TextChangeLine(int line, string customText = "")
    {
        if(activeOptions != null && customText != string.Empty)
        {
            content.LoadTextContent(customText, activeOptions.textColor);
        }
        if (activeOptions != null && activeOptions.textLines.Count >= line + 1)
        {
            content.LoadTextContent(activeOptions.textLines[line], activeOptions.textColor);
        }
    }

    void TransitionBars(bool _toOpen, float _duration, bool _top = true, bool _bottom = true)
    {
        // A close runs only while active, so repeated closes do not restart the collapse.
        if(!_toOpen && IsActive)
        {
            if (IsTransitioning)
            {
                // Killing without completing leaves each bar where it stopped and skips its
                // OnComplete.
                TopBar.DOKill(false);
                BottomBar.DOKill(false);
            }
            IsTransitioning = true;
            // A bar collapses to zero height by moving its inner anchor onto its outer edge.
            TopBar.DOAnchorMin(new Vector2(anchorMin_Top.x, 1.0f), _duration, false).SetEase(transitionEasing).OnComplete(checkState);
            BottomBar.DOAnchorMax(new Vector2(anchorMax_Bottom.x, 0.0f), _duration, false).SetEase(transitionEasing).OnComplete(checkState);
            topActive = false;
            bottomActive = false;
            IsActive = false;
        }
        else if (_toOpen)
        {
            if (IsTransitioning)
            {               
                TopBar.DOKill(false);
                BottomBar.DOKill(false);
                topActive = false;
                bottomActive = false;
            }
            IsTransitioning = true;
            // Only bars that are not already shown animate, so a repeated open does not restart
            // them; bars stopped mid-slide above count as not shown and slide on from there.
            if (_top && !topActive)
            {
                topActive = true;
                TopBar.DOAnchorMin(anchorMin_Top, _duration, false).SetEase(transitionEasing).OnComplete(checkState);
            }
            if(_bottom && !bottomActive)
            {
                bottomActive = true;
                BottomBar.DOAnchorMax(anchorMax_Bottom, _duration, false).SetEase(transitionEasing).OnComplete(checkState);
            }
            IsActive = true;
        }
    }

    /// <summary>
    /// Each bar tween calls this on finishing, so it can run twice per transition.
    /// </summary>
    void checkState()
    {
        IsTransitioning = false;
        if (!IsActive)
        {
            // Snaps the bars to their exact closed anchors in case a tween was stopped short.
            CloseBars();
            content.DisableContent();
        }
    }

    void CloseBars()
    {
        topActive = false;
        bottomActive = false;
        TopBar.anchorMin = new Vector2(anchorMin_Top.x, 1.0f);
        BottomBar.anchorMax = new Vector2(anchorMax_Bottom.x, 0.0f);
    }

	void CinematicZoomOut(float _duration)
    { 
        if(previousZoomWorldSize != 0.0f)
        {
            float zoomAmount =  0.0f;
            // The amount is half the difference between the recorded height and the current
            // height. For example, heights of 10 and 6 give 5 - 3 = 2.
            zoomAmount = previousZoomWorldSize / 2.0f - ProCamera2D.Instance.ScreenSizeInWorldCoordinates.y / 2.0f;
            ProCamera2D.Instance.Zoom(zoomAmount, _duration, EaseType.EaseInOut);
        }
        // Resetting makes a second zoom-out do nothing until a new zoom records a height.
        previousZoomWorldSize = 0.0f;
    }

    void CinematicZoom(CinematicContentOptions _options)
    {
        // The height is recorded before zooming so that CinematicZoomOut can compute the way back.
        previousZoomWorldSize = ProCamera2D.Instance.ScreenSizeInWorldCoordinates.y;
        previousZoomAmount = -_options.ZoomAmount;
        ProCamera2D.Instance.Zoom(_options.ZoomAmount, _options.ZoomTime, EaseType.EaseInOut);
    }

    void CinematicFocusPoint(bool _setFocusOn, CinematicContentOptions _options)
    {
        if(_setFocusOn)
        {
            if(_options.FocusPoint != null)
            {
            ProCamera2D.Instance.AddCameraTarget(_options.FocusPoint);
            // The first camera target's influence drops to 0, and the first target goes back to 1
            // on exit even when no focus point was set.
            ProCamera2D.Instance.CameraTargets[0].TargetInfluence = 0.0f;
            }
        }
        else
        {
            if (_options.FocusPoint != null)
            {
                ProCamera2D.Instance.RemoveCameraTarget(_options.FocusPoint, 0.0f);
            }
            ProCamera2D.Instance.CameraTargets[0].TargetInfluence = 1.0f;
        }
    }
}
