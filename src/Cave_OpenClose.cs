/*
 * Moves two pillars between open and closed local Y positions with DOTween when the player enters
 * this trigger. IsOpenTrigger picks the direction. An open trigger moves the pillars to the open
 * heights and hides OpenTriggerGraphic. A close trigger moves them to the closed heights and shows
 * that graphic with a punch.
 */
using UnityEngine;
using DG.Tweening;

public class Cave_OpenClose : MonoBehaviour 
{
	[Header("Pillars")]
	public GameObject Pillar_Top;
	public float Pillar_Top_OpenY = 0f;
	public float Pillar_Top_ClosedY = 0f;

	public GameObject Pillar_Bottom;
	public float Pillar_Bottom_OpenY = 0f;
	public float Pillar_Bottom_ClosedY = 0f;

	/// <summary>
	/// Both values are passed to DOLocalMoveY as tween durations in seconds, not as speeds.
	/// </summary>
	public float Pillar_openSpeed = 1f;
	public float Pillar_closeSpeed = 0.5f;

	Vector3 newPos;

	public GameObject OpenTriggerGraphic;

	[Header("Type")]
	public bool IsOpenTrigger = true;

	void OnEnable()
	{
		SetStartPosition ();
	}

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.CompareTag("Player"))
		{
			// Any running pillar tween jumps to its end value first, so the new move does not
			// compete with one still in progress.
			Pillar_Top.transform.DOComplete();
			Pillar_Bottom.transform.DOComplete();

			if(!IsOpenTrigger)
			{
				Pillar_Top.transform.DOLocalMoveY(Pillar_Top_ClosedY,Pillar_closeSpeed);
				Pillar_Bottom.transform.DOLocalMoveY(Pillar_Bottom_ClosedY,Pillar_closeSpeed);
				OpenTrigger(true);
			}else{
			    Pillar_Top.transform.DOLocalMoveY(Pillar_Top_OpenY,Pillar_openSpeed);
			    Pillar_Bottom.transform.DOLocalMoveY(Pillar_Bottom_OpenY,Pillar_openSpeed);
				OpenTrigger(false);
			} 


		}
	}

	void OpenTrigger(bool _enable){
		if(OpenTriggerGraphic){
			if(_enable){
				OpenTriggerGraphic.SetActive(true);
				OpenTriggerGraphic.transform.DOPunchScale(new Vector3(1.4f,1.4f,1.4f),0.5f);
			}else{
				OpenTriggerGraphic.SetActive(false);
			}
		}
	}

	void SetStartPosition()
	{
		// Any running pillar tween snaps to its end here; the pillars are not moved to a fixed
		// position.
		Pillar_Top.transform.DOComplete();
		Pillar_Bottom.transform.DOComplete();
		OpenTrigger(false);
	}
}
