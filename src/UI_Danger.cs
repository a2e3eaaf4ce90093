/*
 * Drives the danger warning: pulsing screen edges plus a constant camera shake, started by
 * ShowDanger and ended by StopDanger, with _dangerOn keeping repeat calls from restarting either.
 */
using UnityEngine;


using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_Danger : MonoBehaviour {

    private ProCamera2DShake _shake;

    CanvasGroup _edges;
    float _min = 0.25f;
    float _max = 0.5f;
    float _duration = 0.35f;
    /// <summary>
    /// Starts true so Start's StopDanger call takes the full stop path before Start sets it false.
    /// </summary>
    public bool _dangerOn = true;

	void Awake ()
	{
		_edges = GetComponent<CanvasGroup>();
        _shake = Camera.main.GetComponent<ProCamera2DShake>();
    }
	
	void Start ()
	{
        StopDanger();
        _edges.alpha = 0;
        _dangerOn = false;
	}

    public void ShowDanger()
    {
        if (_dangerOn)
            return;

        _shake.ConstantShake("Shake_GoingFast");
        _dangerOn = true;
        _edges.DOKill(false);
        _edges.alpha = _min;
        // Loops -1 repeats forever, yoyoing alpha between 0.25 and 0.5, each half taking 0.35 s.
        _edges.DOFade(_max, _duration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
    }

    public void StopDanger()
    {
        // When already off, only the alpha is forced to 0.
        if (!_dangerOn)
        {
            _edges.alpha = 0;
            return;
        }
        
        _shake.StopConstantShaking(0.3f);

        _edges.DOKill(false);
        _edges.DOFade(0, 0.1f);
        _dangerOn = false;
    }
}
