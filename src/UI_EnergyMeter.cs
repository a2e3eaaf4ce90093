/*
 * Tints the energy fill image between FullColor and EmptyColor by passing a value through an
 * animation curve.
 */
using UnityEngine;


using UnityEngine.UI;

public class UI_EnergyMeter : MonoBehaviour {

	Slider _slider;
    public Image FillImage;
    public Color FullColor;
    public Color EmptyColor;
    public AnimationCurve _colorAdjustCurve;

	void Start ()
	{
		_slider = GetComponentInChildren<Slider>();
	}

    public void AdjustColor(float _value)
    {
        // Curve output 1 gives FullColor and 0 gives EmptyColor; an output of 0.75 lerps a quarter
        // of the way to EmptyColor.
        FillImage.color = Color.Lerp(FullColor, EmptyColor, (1 - _colorAdjustCurve.Evaluate(_value)));
    }
}
