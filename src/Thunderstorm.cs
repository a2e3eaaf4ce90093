/*
 * Darkens the ambient sky colour while a storm runs and adds random lightning flashes.
 * IncreaseStorm and DecreaseStorm move a target intensity in steps and start the storm when
 * needed. The Storm coroutine then eases the current intensity toward that target each frame,
 * lerps RenderSettings.ambientSkyColor from LightColor to DarkColor, and stops itself once the
 * intensity drains to zero. SetLightning switches whether flashes may occur.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Thunderstorm : MonoBehaviour
{



    private float _timeToReachDarkness = 4f;
    private float _timeToReachLight = 4f;
    private float _timeToReachLightQuick = 0.5f;
    private float _timeBetweenFlash = 2f;
    public float _stormFlashDuration = 0.1f;
    public Color LightColor, DarkColor, LightningColor;
    public ParticleSystem StormParticles;
    public ParticleSystem.EmissionModule emit;
    public bool _isStormOn;
    Coroutine _storm, _AdjustSkyColor;

    float _currentIntensity, _timer;
    private bool _isQuickStart, _ignoreLighting = true;
    Color _tempColor;
    public Color _betweenColor;
    public bool _canHaveThunder;
    public Image _FlashImage;
    private bool _hasFlashActive;
    int _adjustcount;
    float _targetIntensity;
    Color _preThunderColor;
    public bool ignoreLighting
    {
        get { return _ignoreLighting; }
        set { _ignoreLighting = value; }
    }


    private void Start()
    {
       
        emit = StormParticles.emission;
        _FlashImage.gameObject.SetActive(false);
        StormParticles.Stop();
    }



    public void EnableStorm(bool _isquickStart = false, bool _hasThunderStorm = true)
    {
        if (_isStormOn)
            return;
        _isQuickStart = _isquickStart;
       
        StormParticles.Play();
       
       
  
            _isStormOn = true;
            _storm = StartCoroutine(Storm());
      
    }

    IEnumerator Storm()
    {
        _timer = 0;
        _tempColor = RenderSettings.ambientSkyColor;
        while (_isStormOn)
        {

            // Moves at 1 / _timeToReachDarkness per second in both directions; at 60 fps with 4 s
            // that is about 0.0042 per frame.
            if (_targetIntensity > _currentIntensity)                    
                _currentIntensity += Time.deltaTime / _timeToReachDarkness;
            else if (_targetIntensity < _currentIntensity)
                _currentIntensity -= Time.deltaTime / _timeToReachDarkness;


            _tempColor = Color.Lerp(LightColor, DarkColor, _currentIntensity);
            RenderSettings.ambientSkyColor = _tempColor;
            _betweenColor = _tempColor;

            if (_hasFlashActive == false && _canHaveThunder == true)
            {
                // Integer range 0 to 999, so 5 of 1000 values flash: 0.5% per frame, about one
                // flash every 3.3 s at 60 fps.
                float rand = Random.Range(0, 1000);
                if (rand < 5)
                {
                    SetLightningFlash();
                }
                else
                {
                    _FlashImage.color = Color.white;
                    _FlashImage.gameObject.SetActive(false);

                }
            }
            else if (_hasFlashActive == true)
            {
                if (_timer > _stormFlashDuration)
                {
                    _hasFlashActive = false;
                    _timer = 0;
                }
                else
                {
                    _timer += Time.deltaTime;
                }
                // Overrides the storm colour during a flash: the factor is 1 (DarkColor) at timer
                // 0 and falls to LightColor as the timer reaches _stormFlashDuration.
                RenderSettings.ambientSkyColor = Color.Lerp(LightColor, DarkColor, ((_stormFlashDuration - _timer) / _stormFlashDuration));
            }
            // If the target is 0 when the storm starts, this ends it on the first frame.
            if (_currentIntensity <= 0)
            {
                DisableStorm();
            }




            yield return null;
        }
        yield return null;


    }

    public void SetLightningFlash()
    {
        RenderSettings.ambientSkyColor = Color.white;

        _FlashImage.color = LightningColor;
        _FlashImage.gameObject.SetActive(true);
        // The image fades within 90% of the flash time; the next frame without a flash hides it
        // and resets it to white.
        _FlashImage.DOFade(0, _stormFlashDuration * 0.9f);
        _hasFlashActive = true;
        _timer = 0;

    }

    public void SetLightning(bool _on)
    {
        _canHaveThunder = _on;

    }



    public Color GetTargetColor()
    {
        return _betweenColor;
    }



    public void IncreaseStorm(bool _max = false)
    {
        // Three increases give 0.34, 0.68, then 1.02 clamped to 1; from 1, three decreases give
        // 0.66, 0.32, then 0.
        _targetIntensity += 0.34f;
        if(_max)
        {
            _targetIntensity = 1;
        }
        _targetIntensity = Mathf.Clamp(_targetIntensity, 0, 1);
        if(!_isStormOn)
        {
            EnableStorm(false, true);
        }      
    }
    public void DecreaseStorm(bool _max = false)
    {
        _targetIntensity -= 0.34f;
        if (_max)
        {
            _targetIntensity = 0;
        }
        _targetIntensity = Mathf.Clamp(_targetIntensity, 0, 1);

        // A decrease never starts a storm that would have a target of 0.
        if (_targetIntensity > 0 && !_isStormOn)        
            EnableStorm(false, true);
               
    }

    public void DisableStorm()
    {
        // The Storm loop ends on its next check of _isStormOn.
        _isStormOn = false;
        StormParticles.Stop();
    }
}
