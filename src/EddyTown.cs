using System.Collections;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// Eddy in the town: he shows himself in the town and hides while the player is on the map, and
/// brings in the character that a paid random unlock picked.
/// </summary>
public class EddyTown : MonoBehaviour
{
    public ParticleSystem _groundParticles;

    [TextArea]
    public string _unlockText = "Let's see who wants to join you...";
    [TextArea]
    public string _boughtText = "Say hello to your new friend!";

    [Header("Animations")]
    SkeletonAnimation _skAnimation;
    [SerializeField, SpineAnimation] string _idle;
    [SerializeField, SpineAnimation] string _appear;
    [SerializeField, SpineAnimation] string _dissapear;
    [SerializeField, SpineAnimation] string _talk;

    bool _isHidden;

    void Awake()
    {
        _skAnimation = GetComponentInChildren<SkeletonAnimation>();
    }

    void Start()
    {
        PlayAnimation(EddyAnimations.idle);
    }

    public void EnterTown()
    {
        if (_isHidden)
        {
            _isHidden = false;
            PlayAnimation(EddyAnimations.appear);
            _groundParticles.Emit(50);
        }
    }

    public void EnterMap()
    {
        if (!_isHidden)
        {
            _isHidden = true;
            PlayAnimation(EddyAnimations.dissapear);
        }
    }

    /// <summary>
    /// Runs inside UI_CharacterSelectManager's unlock, after the payment and before the button is
    /// reloaded. The unlock is shown in the town, with the menu buttons off until it ends; the
    /// locked button was hidden, so it is shown here.
    /// </summary>
    public IEnumerator EddyUnlockCharacter(UI_CharacterButton _button)
    {
        Globals.GameGlobals.ui_managerMenu.SetUIState(UI_MenuStates.CharacterSelect, true);
        EnterTown();

        // Waits for the camera to reach the town.
        yield return new WaitForSeconds(1f);

        PlayAnimation(EddyAnimations.talk);
        UI_Dialog.Instance.OpenDialog(null, _unlockText);

        yield return new WaitForSeconds(1f);

        _groundParticles.Emit(100);
        _button.gameObject.SetActive(true);
        Vector3 _startScale = _button.transform.localScale;
        _button.transform.DOScale(_startScale * 2f, 0.5f).From().SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.5f);
    }

    public void CharacterBought()
    {
        PlayAnimation(EddyAnimations.talk);
        UI_Dialog.Instance.OpenDialog(null, _boughtText);
    }

    void PlayAnimation(EddyAnimations _state)
    {
        switch (_state)
        {
            case EddyAnimations.idle:
                _skAnimation.state.SetAnimation(0, _idle, true);
                break;
            case EddyAnimations.appear:
                _skAnimation.state.SetAnimation(0, _appear, false);
                _skAnimation.state.AddAnimation(0, _idle, true, 0);
                break;
            case EddyAnimations.dissapear:
                _skAnimation.state.SetAnimation(0, _dissapear, false);
                break;
            case EddyAnimations.talk:
                // Talks once, then waits again.
                _skAnimation.state.SetAnimation(0, _talk, false);
                _skAnimation.state.AddAnimation(0, _idle, true, 0);
                break;
        }
    }
}
