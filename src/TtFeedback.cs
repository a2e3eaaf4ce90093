/*
 * Drives a balloon HUD made of a CanvasGroup, status images and a count field. Awake hides the
 * group, and Init fades the group and images in over half a second. Flicker sets the colour state,
 * and ResetUI snaps everything back to hidden with the images in the broken colour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TtFeedback : MonoBehaviour {



    public GameObject _sourceImage;

    public Image[] _images;

    public QuestItem_Holder _questItemHolder;

    public Color _baseColor, _dangerColor, _brokenColor;

    CanvasGroup _canvasGroup;
    public TextMeshProUGUI _countField;

    int _balloonsActive;

    void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0;

    }

    void Start()
    {
       
        for(int i = 0; i < _images.Length; i++)
        {
            // A zero-duration fade makes the images transparent at once, ready for Init.
            _images[i].DOFade(0, 0);
        }

    }

    public void ResetUI()
    {
        _canvasGroup.alpha = 0;
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].DOKill(true);
            _images[i].color = _brokenColor;
            _images[i].DOFade(1, 0);
        }
    }


    public void Init()
    {
        _canvasGroup.alpha = 0;

        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].DOFade(1, 0.5f);
        }

        _canvasGroup.DOFade(1, 0.5f);

    }

    public void Flicker(BalloonFlicker _flicker)
    {
        for (int i = 0; i < _images.Length; i++)
        {
            // Killing without completing leaves each image at its current colour; All then loops
            // only the first image to the danger colour and back.
            _images[i].DOKill(false);
        }

        switch (_flicker)
        {
            case BalloonFlicker.None:
                for (int i = 0; i < _images.Length; i++)
                {
                    _images[i].color = _baseColor;
                }
                break;
            case BalloonFlicker.All:
                _images[0].DOColor(_dangerColor, 0.5f).SetLoops(-1, LoopType.Yoyo);
                break;
            default:
                break;
        }
    }

    public void UpdateBalloonCounter(int _amount, int _total)
    {
        // For example, 3 and 5 show as 3 / 5.
        _countField.text = _amount + " / " + _total;


    }
}
