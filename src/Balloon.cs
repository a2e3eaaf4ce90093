/*
 * Drives a balloon that lands, waits for the player and flies away, using DOTween for movement and
 * lamp fades. SetState is the entry point for the four states, and Landing moves on to Waiting by
 * itself through a delayed Invoke. While Waiting, a player entering the trigger starts a five-lamp
 * countdown coroutine that ends by calling the game manager's end-game routine. Leaving the
 * trigger cancels the countdown and darkens the lamps. MoveCharacterToBalloon carries the
 * character aboard and then puts the balloon into Leaving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class Balloon : MonoBehaviour
{	
	public enum BalloonState
	{
		Hidden,
		Landing,
		Waiting,
		Leaving
	}

	public BalloonState state;
	
	public bool _tutorialBalloon = false;
	private bool _IsActive;
	private bool _PlayerInTrigger;

	public SpriteRenderer _lamp1;
	public SpriteRenderer _lamp2;
    public SpriteRenderer _lamp3;
    public SpriteRenderer _lamp4;
    public SpriteRenderer _lamp5;

	public GameObject _PlayerSpot;

	public GameObject _BrokenBalloon;

	private SpriteRenderer _balloon;
	
	private Vector3 _startPosition;
	private Transform _oldParent;

	/// <summary>
	/// Tutorial flag from the last SetState call, reused when the delayed wait step or a trigger
	/// exit re-enters Waiting.
	/// </summary>
	private bool _tut = false;

	/// <summary>
	/// Blocks a new countdown once one has started or boarding is under way; only a trigger exit
	/// that cancels a running countdown resets it.
	/// </summary>
	private bool _isTriggered;
	private Coroutine _countDown;

	/// <summary>
	/// Cleared on entering Waiting and set again when the countdown finishes or the boarding move
	/// completes; Landing and Leaving attach the character only while it is true.
	/// </summary>
	public bool CharacterOnboard = true;

	void Awake()
	{
		_startPosition = this.transform.position;

		_balloon = GetComponent<SpriteRenderer>();

		// The lamps sit one step above the balloon body (-199 over -200) on the same layer, so
		// they draw on top of it.
		_lamp1.sortingLayerName = "Characters";
		_lamp1.sortingOrder = -199;
		_lamp2.sortingLayerName = "Characters";
		_lamp2.sortingOrder = -199;
		_lamp3.sortingLayerName = "Characters";
		_lamp3.sortingOrder = -199;
		_lamp4.sortingLayerName = "Characters";
		_lamp4.sortingOrder = -199;
		_lamp5.sortingLayerName = "Characters";
		_lamp5.sortingOrder = -199;
		
		_balloon.sortingLayerName = "Characters";
		_balloon.sortingOrder = -200;


		if (_BrokenBalloon != null)
		{
			_BrokenBalloon.SetActive(false);
		}
	}

	private void DisableLights()
	{
		// DOKill(true) completes any running fade at once before the fade-out starts, so an
		// unfinished fade-in cannot override it.
		_lamp1.DOKill(true);
        _lamp2.DOKill(true);
        _lamp3.DOKill(true);
        _lamp4.DOKill(true);
        _lamp5.DOKill(true);

        _lamp1.DOFade(0, .25f);
		_lamp2.DOFade(0, .25f);
		_lamp3.DOFade(0, .25f);
		_lamp4.DOFade(0, .25f);
		_lamp5.DOFade(0, .25f);
	}

	public void SetState(BalloonState _state, bool _isTutorial)
	{
		state = _state;
		_tut = _isTutorial;

        switch (_state)
		{
			case BalloonState.Hidden:
				DisableLights();
				break;
			case BalloonState.Landing:
				// Stops any leave tween and snaps back to the position recorded in Awake before
				// landing starts.
				transform.DOKill();
				transform.position = _startPosition;
				GameManager.gameManager.localCharacter.transform.DOKill();

                // Above tutorial step 1 the character rides in: it is made kinematic and parented
                // to the balloon, keeping its world position, so it follows the landing tween.
                if (CharacterOnboard && SaveLoad.GetTutorialSteps() > 1)
                {
                    GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledAndKinematic);
                    GameManager.gameManager.localCharacter.transform.SetParent(transform, true);
                    GameManager.gameManager.localCharacter.transform.position = _PlayerSpot.transform.position;
                }
                
				// At tutorial step 1 or below there is no landing flight; the character is placed
				// at the spawn point and Waiting follows after 0.25 s.
				if (SaveLoad.GetTutorialSteps() <= 1)
				{
					GameManager.gameManager.localCharacter.transform.position = GameManager.gameManager.spawnPoint.transform.position;
					Invoke ("waitState", 0.25f);
				}
				else
				{
					// From() makes the tween start at this offset point and end at the current
					// position, so the balloon glides in over 2 s and slows near the end.
					Vector3 landingStart = _startPosition + new Vector3(150f, 100f, 0f);
					DisableLights();
					transform.DOLocalMove(landingStart, 2f).From().SetEase(Ease.OutQuad).OnComplete(() => 
                    {
                        GameManager.gameManager.localCharacter.transform.DOKill();
                        // On arrival the character is re-parented to the character constructor,
                        // keeping its world position, before Waiting is entered.
                        GameManager.gameManager.localCharacter.transform.SetParent(GameManager.gameManager.characterConstructor.transform, true);
                        Invoke ("waitState", 0.25f);
                    });
				}
				break;
			case BalloonState.Waiting:
				GameManager.gameManager.localCharacter.transform.DOKill();
				transform.DOKill();
				CharacterOnboard = false;
				break;
			case BalloonState.Leaving:
				transform.DOKill();
			    if (CharacterOnboard)
			    {
			        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledAndKinematic);
			        GameManager.gameManager.localCharacter.transform.SetParent(transform, true);
			        // With SetSpeedBased the 1 is a speed in units per second, not a duration.
			        GameManager.gameManager.localCharacter.transform.DOLocalMove(_PlayerSpot.transform.localPosition, 1f).SetSpeedBased();
			        GameManager.gameManager.localCharacter.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait, 0f);
			    }
			    // Flies 200 right and 150 up over 7.5 s; InCirc starts slowly and speeds up.
			    Vector3 leaveTarget = transform.position + new Vector3(200f, 150f, 0f);
				transform.DOMove(leaveTarget, 7.5f).SetEase(Ease.InCirc);
			
				break;
			default:
				break;
		}
	}

	private void waitState()
	{
		SetState(BalloonState.Waiting, _tut);
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag("Player"))
		{
			_PlayerInTrigger = true;

			if (!_isTriggered && state == BalloonState.Waiting && _countDown == null)
			{
				// During an unfinished time-trial quest no countdown starts; any other quest, or a
				// time trial that is finished or ready to finish, starts it.
				if (Pip_QuestController.Instance.ActiveQuest.type == QuestType.TimeTrial && Pip_QuestController.Instance.ActiveQuest.progress != QuestProgress.Finish && Pip_QuestController.Instance.ActiveQuest.progress != QuestProgress.ReadyToFinish)
				{
				}
				else
				{
					_countDown = StartCoroutine(StartCountdown());
				}
				
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.CompareTag("Player"))
		{
			// Cancels only while a countdown is running, and resets _isTriggered so that
			// re-entering can start a fresh countdown.
			if (_PlayerInTrigger && _countDown != null)
			{
				if (_countDown != null)
				{
					StopCoroutine(_countDown);
				}
				
				_countDown = null;
				DisableLights();
				SetState(BalloonState.Waiting, _tut);
				_isTriggered = false;
			}

			_PlayerInTrigger = false;
		}
	}

	void OnTriggerStay2D(Collider2D collision)
	{
		// The enter logic runs only while the flag is false, so a player already overlapping still
		// starts the countdown once and later frames skip it.
		if (collision.CompareTag("Player") && !_PlayerInTrigger)
		{
			_PlayerInTrigger = true;

			if (!_isTriggered && state == BalloonState.Waiting && _countDown == null)
			{
				if (Pip_QuestController.Instance.ActiveQuest.type == QuestType.TimeTrial && Pip_QuestController.Instance.ActiveQuest.progress != QuestProgress.Finish && Pip_QuestController.Instance.ActiveQuest.progress != QuestProgress.ReadyToFinish)
				{
				}
				else
				{
					_countDown = StartCoroutine(StartCountdown());
				}
				
			}
		}
	}

	/// <summary>
	/// Each lamp lights 0.75 s after the previous one, and six waits of 0.75 s make 4.5 s before
	/// the end-game routine is called.
	/// </summary>
	IEnumerator StartCountdown()
	{
		_isTriggered = true;

		yield return new WaitForSeconds(0.75f);
		_lamp1.DOFade(1f, .25f);
		yield return new WaitForSeconds(0.75f);
		_lamp2.DOFade(1f, .25f);
		yield return new WaitForSeconds(0.75f);
		_lamp3.DOFade(1f, .25f);
		yield return new WaitForSeconds(0.75f);
		_lamp4.DOFade(1f, .25f);
		yield return new WaitForSeconds(0.75f);
		_lamp5.DOFade(1f, .25f);
		yield return new WaitForSeconds(0.75f);

		CharacterOnboard = true;
		GameManager.gameManager.StartEndGameRoutine();
	}

	public void MoveCharacterToBalloon()
	{
		StartCoroutine(MoveToBalloon());
	}

	IEnumerator MoveToBalloon()
	{
		// Set first so the trigger handlers cannot start a countdown while boarding is under way.
		_isTriggered = true;

		GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledAndKinematic);
		GameManager.gameManager.localCharacter.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly, 0f);

		// If already aboard, the balloon leaves at once; otherwise, after 1 s, the character turns
		// toward the player spot and flies there at 25 units per second before the balloon leaves.
		if (CharacterOnboard)
		{
			SetState(BalloonState.Leaving, false);
		}
		else
		{
			yield return new WaitForSeconds(1f);
			// A negative x difference means the character is left of the spot, so it faces right.
			if (GameManager.gameManager.localCharacter.transform.position.x - _PlayerSpot.transform.position.x < 0)
			{
				GameManager.gameManager.localCharacter.CharacterDirection = Vector2.right;
				GameManager.gameManager.localCharacter.force.FlipDirection();
			}
			else
			{
				GameManager.gameManager.localCharacter.CharacterDirection = Vector2.left;
				GameManager.gameManager.localCharacter.force.FlipDirection();
			}
			GameManager.gameManager.localCharacter.transform.DOMove(_PlayerSpot.transform.position, 25f).SetSpeedBased().SetEase(Ease.OutSine).OnComplete(()=>
			{
				CharacterOnboard = true;
				SetState(BalloonState.Leaving, false);
			});			
		}
	}

	/// <summary>
	/// Swaps the intact balloon and its lamps for the broken object, or back again; the broken
	/// object is optional and is skipped when unset.
	/// </summary>
	public void SetBrokenBalloon(bool _on)
	{
		if (_on)
		{
			if (_BrokenBalloon != null)
			{
				_BrokenBalloon.SetActive(true);
			}

			_balloon.enabled = false;
			_lamp1.gameObject.SetActive(false);
			_lamp2.gameObject.SetActive(false);
			_lamp3.gameObject.SetActive(false);
			_lamp4.gameObject.SetActive(false);
			_lamp5.gameObject.SetActive(false);
		}
		else
		{
			if (_BrokenBalloon != null)
			{
				_BrokenBalloon.SetActive(false);
			}

			_balloon.enabled = true;
			_lamp1.gameObject.SetActive(true);
			_lamp2.gameObject.SetActive(true);
			_lamp3.gameObject.SetActive(true);
			_lamp4.gameObject.SetActive(true);
			_lamp5.gameObject.SetActive(true);
		}
	}
}
