/*
 * Presents one cinematic beat. LoadContent clears the text, then shows a Spine character on a UI
 * SkeletonGraphic and starts revealing one chosen text line in its colour. DisableContent hides
 * both and drops the options. CinematicContentOptions carries the source skeleton, animation, text
 * and framing settings, with defaults set in its constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using TMPro;

public class CinematicContent : MonoBehaviour {

    SkeletonAnimation skeletonAnimation;
    public SkeletonGraphic skeletonGraphic;
    TextReveal textReveal;
    public TextMeshProUGUI TextField;
    CinematicContentOptions activeOptions;
    Vector2 spineStartPosition;

    // Use this for initialization
    private void Awake()
    {
        textReveal = TextField.gameObject.GetComponent<TextReveal>();
        // Stored once so every load places the graphic relative to its original spot, and offsets
        // from earlier loads do not add up.
        spineStartPosition = skeletonGraphic.rectTransform.localPosition;
    }

    public void LoadContent(CinematicContentOptions _options)
    {
        textReveal.ClearTextField();
        activeOptions = null;
        activeOptions = _options;
        // Without a source skeleton, the graphic's visibility is left as it was.
        if (activeOptions.skeletonAnimation != null)
        {
            skeletonGraphic.gameObject.SetActive(true);
            LoadSpineContent(_options);
        }

        // A null or empty list leaves the text field's visibility as it was, though its text was
        // already cleared above.
        if (activeOptions.textLines != null && activeOptions.textLines.Count > 0)
        {
         
            TextField.gameObject.SetActive(true);
            // A line index past the end, such as 3 with three lines, shows a placeholder instead.
            if((activeOptions.textLines.Count-1) < activeOptions.textPlayLine)
            {
                LoadTextContent("... nothing to say right now", activeOptions.textColor);
            } else
            {
                LoadTextContent(activeOptions.textLines[activeOptions.textPlayLine], activeOptions.textColor);
            }
        }
    }

    void LoadSpineContent(CinematicContentOptions _options)
    {

        // Pip models are drawn at 0.25, all others at 0.1.
        float _scale = 0.1f;
        if (_options.isPip)
        {
            _scale = 0.25f;
        }

        // The constructor default 'none' hides the graphic rather than loading a skeleton.
        if (_options.animationToPlay != "none")
        {
            skeletonGraphic.rectTransform.localScale = new Vector3(_scale, _scale, _scale);
            skeletonGraphic.rectTransform.localPosition = spineStartPosition + _options.positionOffset;
            skeletonGraphic.skeletonDataAsset = _options.skeletonAnimation.SkeletonDataAsset;
            skeletonGraphic.initialSkinName = _options.skeletonAnimation.initialSkinName;
            skeletonGraphic.startingAnimation = _options.animationToPlay;
            skeletonGraphic.startingLoop = true;
            // Initialize(true) rebuilds the graphic from the data asset, skin and starting
            // animation assigned above.
            skeletonGraphic.Initialize(true);
  
        }
        else
        {
            skeletonGraphic.gameObject.SetActive(false);
            print("Dont have an animation");
           
        }
    }

    public void LoadTextContent(string _text)
    {
        TextField.gameObject.SetActive(true);
        textReveal.StartTextReveal(_text);
    }

    /// <summary>
    /// Same as the one-argument overload but also sets the text colour, which otherwise keeps
    /// whatever was last set.
    /// </summary>
    public void LoadTextContent(string _text, Color _color)
    {
        TextField.gameObject.SetActive(true);
        TextField.color = _color;
        textReveal.StartTextReveal(_text);
    }

    public void DisableContent()
    {
        activeOptions = null;
        textReveal.ClearTextField();
        skeletonGraphic.gameObject.SetActive(false);
        TextField.gameObject.SetActive(false);
    }
}

[System.Serializable]
public class CinematicContentOptions
{
    [Header("Source Object")]
    public bool isPip;
    public Vector2 positionOffset;
    public SkeletonAnimation skeletonAnimation;
    [SerializeField]
    [SpineAnimation]
    public string animationToPlay;


    [Header("Text")]
    [TextArea(2, 10)]
    public List<string> textLines;
    public int textPlayLine;
    public Color textColor;



    [Header("Cinematic Settings")]
    public bool TopBar;
    public bool BottomBar;
    public float ZoomAmount;
    public float ZoomTime;
    public bool ZoomBackOnExit;


    public Transform FocusPoint;




    // Use this for initialization
    public CinematicContentOptions()
    {
        // Defaults are no skeleton, animation 'none', the first text line in white, both bars on,
        // and zoom 1 over 0.5 seconds.
        isPip = false;
        positionOffset = Vector2.zero;
        skeletonAnimation = null;
        animationToPlay = "none";
        textPlayLine = 0;
        textLines = new List<string>();
        textColor = Color.white;
        TopBar = true;
        BottomBar = true;
        ZoomAmount = 1.0f;
        ZoomTime = 0.5f;
        ZoomBackOnExit = true;
        FocusPoint = null;
    }

}
