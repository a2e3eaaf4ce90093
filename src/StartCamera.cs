/*
 * Covers the screen with the fill colour, matches the camera background, resets time scale to 1,
 * then fades the overlay out over one second after 0.35 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class StartCamera : MonoBehaviour
{
    public ProCamera2DTransitionsFX cameraFX;
    public Image BlackOverlay;
    public Color ScreenFillColor;

    void Awake()
    {
        BlackOverlay.gameObject.SetActive(true);
        this.BlackOverlay.color = ScreenFillColor;
    }

    void Start()
    {
        Camera.main.backgroundColor = ScreenFillColor;
        Time.timeScale = 1;
        // Called by method name, so renaming FadeOut breaks this call.
        Invoke("FadeOut", 0.35f);
    }

    public void FadeOut()
    {
        BlackOverlay.DOFade(0, 1.0f);
    }

    public void FadeIn()
    {
        BlackOverlay.DOFade(1, 1.0f);
    }
}
