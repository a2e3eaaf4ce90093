/*
 * Tints a Slider's fill image between EmptyColor and FullColor by the value given to ChangeColor;
 * Color.Lerp clamps it to 0–1, so 0.5 gives the midpoint. The image is found in Start, and calls
 * made before that change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour
{
    public Color EmptyColor;
    public Color FullColor;

    Image renderImage;
    Color currentColor;
    float alpha = 1;

    Slider LocalSlider;
    // Use this for initialization
    void Start ()
    {
        LocalSlider = GetComponent<Slider>();
        renderImage = LocalSlider.fillRect.GetComponent<Image>();
    }

    public void ChangeColor( float _value )
    {
        if (renderImage)
        {
            renderImage.color = Color.Lerp(EmptyColor, FullColor, _value);
        }
    }

}
