/*
 * Fills the pre-game panel for a chosen level. LoadAchievedScore resets the goal counter, slider
 * and stars, shows the level name, lines the stars up along the goal bar and starts the FillGoalA
 * coroutine. That coroutine raises the counter by one until it reaches starsToFill, waiting
 * fillTime divided by maxStarsPossible seconds per step, so a full bar takes fillTime in total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PreGameScreen : MonoBehaviour {
	[Header("Goals")]
	public Text GoalA;
	public Text GoalA_Achievement;
	public Slider GoalA_Fill;

	public Text LevelTitle;

	[Header("Stars")]
	public Sprite StarAchieved;
	public Sprite StarNotAchieved;
	public Image Star1;
	public Image Star2;
	public Image Star3;
	float Star1Position;
    float Star2Position;
    float Star3Position;
	float ChargeBarSize;

	LevelData activeLevelData;
	LevelButton levelButton;

	float starsToFill = 0;
	float maxStarsPossible = 0;
	float fillcounter = 0;
	float fillTime_step;
	float fillTime = 0.5f;

	/// <summary>
	/// Moves the stars to a third, two thirds and the end of the goal bar, as the bar fills a
	/// third per star, and keeps their current y.
	/// </summary>
	void SetStars()
	{
		RectTransform rt = GoalA_Fill.GetComponent<RectTransform>();
		ChargeBarSize = rt.sizeDelta.x;

		Vector3[] objectCorners = new Vector3[4];
		rt.GetLocalCorners(objectCorners);

		var fLeft = rt.localPosition.x + objectCorners [0].x;
		var fRight = rt.localPosition.x + objectCorners [2].x;
		var width = fRight - fLeft;
		var fPivotOffset = rt.localPosition.x - width / 2;

		// If the bar spans -150 to 150 in local x, the stars land at -50, 50 and 150.
		Star1Position = fLeft + width / 3;
		Star2Position = fLeft + width * 2 / 3;
		Star3Position = fRight;
		Star1.transform.localPosition = new Vector2 (Star1Position, Star1.transform.localPosition.y);
		Star2.transform.localPosition = new Vector2 (Star2Position, Star2.transform.localPosition.y);
		Star3.transform.localPosition = new Vector2 (Star3Position, Star3.transform.localPosition.y);
	}
	public void LoadAchievedScore(LevelButton lb)
	{
		ResetPanel ();
        levelButton = lb;
		activeLevelData = levelButton.levelData;

		//name
		LevelTitle.text = activeLevelData.Name;

		//Stars
		SetStars();

		//Goal A
		SetGoalA();

		StartCoroutine ("FillGoalA");
	}
	void SetGoalA()
	{
		fillTime_step = fillTime / maxStarsPossible;
	}
	void ResetPanel()
	{
		fillcounter = 0;
		starsToFill = 0;
		GoalA_Achievement.text = 0.ToString ();
		GoalA_Fill.value = 0;
		Star1.sprite = StarNotAchieved;
		Star2.sprite = StarNotAchieved;
		Star3.sprite = StarNotAchieved;
	}

	IEnumerator FillGoalA()
	{
		while (fillcounter < starsToFill) {
			fillcounter++;

			GoalA_Achievement.text = fillcounter.ToString ();
			// The slider value is the share of possible stars: with maxStarsPossible at 3 it goes
			// 0.33, 0.67 and 1, each step waiting 0.5 / 3, about 0.17 s.
			GoalA_Fill.value = fillcounter / maxStarsPossible;
			yield return new WaitForSeconds (fillTime_step);
		}
	}
}
