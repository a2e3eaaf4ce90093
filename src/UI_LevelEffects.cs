/*
 * Turns the toxic effect object on or off on request.
 */
using UnityEngine;
using DG.Tweening;

public class UI_LevelEffects : MonoBehaviour
{
    public GameObject _toxicEffects_1;

    public void SetToxic(bool _on)
    {
        _toxicEffects_1.SetActive(_on);
    }
}
