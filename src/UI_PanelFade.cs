/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_PanelFade : MonoBehaviour
{
}
