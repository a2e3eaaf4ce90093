/*
 * Plays the loading screen while a scene loads in the background. Start takes the scene name and
 * optional header from SceneLoader. LoadScene begins an async load with activation held, and the
 * loadingScene coroutine fades in the colored image. Activation is released once the minimum
 * duration has passed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class Loader : MonoBehaviour
{
    public Image SketchHolder;
    public Sprite[] _sketches;
    public Image ColoredLoadingImage;
    private bool isLoading;
    private bool isDoneLoading;
    private AsyncOperation curLoading;
    private AsyncOperation heldLoading;
    public Image bgOverlay;

    [SerializeField] private float m_minDuration = 0.5f;
    private float loadingTime = 0;


    public Color startColor;
    private Color FadeColor;
    private Coroutine loadingSceneRoutine;

    public TextMeshProUGUI LevelHeaderField;
    public TextMeshProUGUI SubTextField;

    public Image Spacer;

    public Color tempColor;


    /// <summary>
    /// The background overlay starts as fully opaque black.
    /// </summary>
    void Awake()
    {
        ColoredLoadingImage.color = startColor;
        FadeColor = startColor;
        tempColor = Color.black;
        tempColor.a = 1;
        bgOverlay.color = tempColor;

    }

    void Start()
    {
        // The "Loader" scene loads the scene SceneLoader was given, under its header.
        if (SceneLoader.SceneNameToLoad == string.Empty) return;
        // Header and subtext are blanked unless useHeader is set.
        LevelHeaderField.text = SceneLoader.useHeader ? SceneLoader.levelHeader : string.Empty;
        SubTextField.text = SceneLoader.useHeader ? SceneLoader.subText : string.Empty;
        LoadScene(SceneLoader.SceneNameToLoad);
    }

    public void LoadScene(string _sceneToLoad)
    {
        loadingTime = 0;
        isLoading = false;
        isDoneLoading = false;

        if (loadingSceneRoutine != null)
        {
            StopCoroutine(loadingSceneRoutine);
            // A load already asked for cannot be cancelled and the new one queues behind it, so it
            // is let through together with the new one.
            heldLoading = curLoading;
        }
        curLoading = SceneManager.LoadSceneAsync(_sceneToLoad);
        curLoading.allowSceneActivation = false;
        isLoading = true;
        isDoneLoading = false;
        loadingSceneRoutine = StartCoroutine(loadingScene());



    }

    IEnumerator loadingScene()
    {
        SketchHolder.sprite = _sketches[UnityEngine.Random.Range(0, _sketches.Length)];

        // The image reaches full alpha at half the minimum duration. With 0.5 s this rate is 4, so
        // alpha is 1 after 0.25 s.
        float alphaFade = 1 / (m_minDuration / 2);


        // While activation is held, Unity does not report the load as done, so in practice the
        // time limit ends this loop.
        while (isLoading && !curLoading.isDone && loadingTime < m_minDuration)
        {
            loadingTime += Time.deltaTime;
            FadeColor.a = alphaFade * loadingTime;
            ColoredLoadingImage.color = FadeColor;

            yield return null;
        }

        // Allow Next Scene to load
        if (heldLoading != null) heldLoading.allowSceneActivation = true;
        curLoading.allowSceneActivation = true;

        isDoneLoading = true;
        isLoading = false;
    }


    /// <summary>
    /// Running tweens are killed first so an earlier fade cannot override this one.
    /// </summary>
    void Fade(bool _in)
    {
        bgOverlay.DOKill();

        if (_in)
        {
            bgOverlay.DOFade(1, 0.5f);
        }
        else
        {
            bgOverlay.DOFade(0, 0.5f);
        }
    }

    void DelayedFadeOut()
    {
        Fade(false);
    }

    void SetNotLoading()
    {
        isDoneLoading = true;
        isLoading = false;
    }
} // class
