/*
 * Shows one level's area on the level-select map. A locked area shows its cost with a star icon,
 * while an unlocked or tutorial area shows its quest buttons with their saved ratings. Init must
 * run after Awake has gathered the child buttons and the parent manager, because it loads the save
 * record that the other methods read. StarUnlockSequence plays an animation that reveals the area,
 * shows its buttons and saves it as unlocked. UnlockNextLevelsInArea pops in further buttons once
 * the pickup quest has a score.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class UI_StageArea : MonoBehaviour {

	public LevelData _levelData;
	public SpriteRenderer _grayScaleSprite;

	private LevelData_Save _levelDataSave;
	/// <summary>
	/// Set by SetupButtons when the area is shown open; StarUnlockSequence refuses to run while it
	/// is true.
	/// </summary>
	private bool _isActive;
	private Coroutine _unlockSeq;
	private UI_LevelSelectManager _levelSelectManager;
	public UI_StageQuest[] _stageQuestButtons;

	[Header("Text")]
	public TMPro.TextMeshPro _textMesh;
	public SpriteRenderer _textStarIcon;

	public Color _HiddenColor;
	public Color _ActiveColor;

	private void Awake() {
		_stageQuestButtons = GetComponentsInChildren<UI_StageQuest>();
		_levelSelectManager = GetComponentInParent<UI_LevelSelectManager>();
	}

	public void Init() {
		_levelDataSave = SaveLoad.LoadLevelData(_levelData.Area, _levelData.Level);
		SetupButtons();
	}

	private void SetupButtons() {

		// Tutorial levels are shown open whatever the save says.
		if (_levelDataSave.IsUnlocked || _levelData.IsTutorial) {

			HideButtons();
			_grayScaleSprite.color = _ActiveColor;
			_textMesh.gameObject.SetActive(false);
			_textStarIcon.gameObject.SetActive(false);
			_isActive = true;

			SetupArea();
		}
		else {
			HideButtons();
			_grayScaleSprite.color = _HiddenColor;
			_textMesh.SetText(_levelData.Costs.ToString());
			_textMesh.gameObject.SetActive(true);
			_textStarIcon.gameObject.SetActive(true);
			_isActive = false;
		}
	}

	private void SetupArea() {

		// go through the list and show buttons + rating
		for (int i = 0; i < _stageQuestButtons.Length; i++) {
			// Pickup and Tutorial buttons always show; every other button appears only once the
			// pickup score is above -1.
			if (_stageQuestButtons[i].type == QuestType.Pickup) {
				_stageQuestButtons[i].gameObject.SetActive(true);
				_stageQuestButtons[i].SetRating(_levelDataSave.Q_Pickup_Score);
			}

			if(_stageQuestButtons[i].type == QuestType.Tutorial) {
				_stageQuestButtons[i].gameObject.SetActive(true);
			}

			if (_levelDataSave.Q_Pickup_Score > -1) {

				if (_levelData.IsTutorial) {
					if (_stageQuestButtons[i].type == QuestType.TimeTrial) {
						// In a tutorial level before tutorial step 4, reaching a TimeTrial button
						// returns from the whole method, so buttons later in the array are not set
						// up either.
						if (SaveLoad.GetTutorialSteps() < 4) {
							return;
						}
					}
				}

				_stageQuestButtons[i].gameObject.SetActive(true);
				if (_stageQuestButtons[i].type == QuestType.TimeTrial) {
					_stageQuestButtons[i].SetRating(_levelDataSave.Q_Time_Score);
				}
				else if (_stageQuestButtons[i].type == QuestType.Puzzle) {
					_stageQuestButtons[i].SetRating(_levelDataSave.Q_Puzzle_Score);
				}
			}
		}
	}

	private void HideButtons() {
		for (int i = 0; i < _stageQuestButtons.Length; i++) {
			_stageQuestButtons[i].gameObject.SetActive(false);
		}
	}

	public void StarUnlockSequence() {
		// _unlockSeq is never cleared, so the sequence runs at most once per component, and only
		// for an area not shown as active.
		if (_unlockSeq == null && !_isActive) {
			_unlockSeq = StartCoroutine(UnlockSequence());
		}
	}

	IEnumerator UnlockSequence() {

		int oldOrder = _grayScaleSprite.sortingOrder;
		// Drawn above other sprites during the animation; the old order is put back at the end.
		_grayScaleSprite.sortingOrder = 10000;
		Vector3 _startScale = _grayScaleSprite.transform.localScale;
		// Grows to 1.4x in 0.25 s, then after a 0.5 s delay shrinks back over 0.5 s.
		Vector3 _targetScale = _startScale * 1.4f;
		_grayScaleSprite.transform.DOScale(_targetScale, 0.25f)
			.SetEase(Ease.InOutQuad);
		_grayScaleSprite.transform.DOScale(_startScale, 0.5f)
			.SetDelay(0.5f)
			.SetEase(Ease.InOutBack);

		yield return new WaitForSeconds(0.25f);

		// fade out text
		_textMesh.DOFade(0f, 0.1f);
		_textStarIcon.DOFade(0f, 0.1f);

		// transition to active color
		float _t = 0f;

		while (_t < 1f) {
			// Doubling deltaTime makes the colour blend finish in about 0.5 s.
			_t += Time.deltaTime * 2f;
			_grayScaleSprite.color = Color.Lerp(_HiddenColor, _ActiveColor, _t);
			yield return null;
		}

		// Waits for the buttons to finish popping in before restoring the sort order and saving.
		yield return StartCoroutine(UnlockStageQuestbuttons());
		_grayScaleSprite.sortingOrder = oldOrder;
		SetupArea();
		SetUnlocked();
	}

	/// <summary>
	/// Starts the reveal only if at least one button is hidden; the coroutine then reveals again
	/// every button that passes its test, including ones already visible.
	/// </summary>
	public void UnlockStageQuestButtons() {
		bool _hasButton = false;
		for (int i = 0; i < _stageQuestButtons.Length; i++) {
			if (!_stageQuestButtons[i].gameObject.activeSelf) {
				_hasButton = true;
			}
		}
		if (_hasButton) {
			StartCoroutine(UnlockStageQuestbuttons());
		}
	}

	IEnumerator UnlockStageQuestbuttons() {

		// show buttons one by one
		for (int i = 0; i < _stageQuestButtons.Length; i++) {
			if (_stageQuestButtons[i].type == QuestType.Pickup
				|| _stageQuestButtons[i].type == QuestType.Tutorial
				|| _levelDataSave.Q_Pickup_Score > -1) {

				_stageQuestButtons[i].gameObject.SetActive(true);
				Vector3 _startScale = _stageQuestButtons[i].gameObject.transform.localScale;

				// From() animates from twice the size down to the current scale.
				_stageQuestButtons[i].gameObject.transform.DOScale(_startScale * 2f, 0.25f)
					.From();
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public void SelectStage(QuestType _type) {
		_levelSelectManager.SetActiveLevel(_levelData, _type);
	}

	public void SetUnlocked() {
		// Persists the unlock so that the next Init shows the area open.
		_levelDataSave.IsUnlocked = true;
		SaveLoad.SaveLevelData(_levelDataSave);
	}

	public void UnlockNextLevelsInArea() {
		// Once the pickup quest has a score, only TimeTrial and Puzzle buttons whose own score is
		// below 0 pop in.
		if (_levelDataSave.Q_Pickup_Score > -1) {
			for (int i = 0; i < _stageQuestButtons.Length; i++) {
				if (_stageQuestButtons[i].type == QuestType.TimeTrial && _levelDataSave.Q_Time_Score < 0) {
					_stageQuestButtons[i].gameObject.SetActive(true);
					Vector3 _startScale = _stageQuestButtons[i].gameObject.transform.localScale;

					_stageQuestButtons[i].gameObject.transform.DOScale(_startScale * 2f, 0.25f)
						.From();
				}
				else if (_stageQuestButtons[i].type == QuestType.Puzzle && _levelDataSave.Q_Puzzle_Score < 0) {
					_stageQuestButtons[i].gameObject.SetActive(true);
					Vector3 _startScale = _stageQuestButtons[i].gameObject.transform.localScale;

					_stageQuestButtons[i].gameObject.transform.DOScale(_startScale * 2f, 0.25f)
						.From();
				}
			}
		}
	}
}
