/*
 * Shows a character on a button by copying the skin name from the character's SkeletonAnimation
 * onto the UI skeleton; SetupButton tints it white, and SetLocked tints it black for a locked
 * character.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PipButton : MonoBehaviour {
	[Header("Character Graphic")]
	public SkeletonGraphic skeletonGraphicPanel;

	public Character localCharacter;

	public void SetupButton(Character _character)
	{
		localCharacter = _character;
		skeletonGraphicPanel.Skeleton.SetSkin(localCharacter.graphic.GetComponent<SkeletonAnimation>().Skeleton.skin.name);
        skeletonGraphicPanel.color = Color.white;
	}
	public void SetLocked(Character _character)
	{
		localCharacter = _character;
		skeletonGraphicPanel.Skeleton.SetSkin(localCharacter.graphic.GetComponent<SkeletonAnimation>().Skeleton.skin.name);
        skeletonGraphicPanel.color = Color.black;
    }
}
