/*
 * Closes the character info panel at Start and opens it when UI_LoadEndScreen is called, both
 * through UIAnimation with the same 2000 value.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class UI_EndScreen : MonoBehaviour
{
    public UI_CharacterInfo ui_CharacterInfo;
    public UIAnimation ui_Animation;

    void Start()
    {
        UI_SetStartState();
    }


	void UI_SetStartState()
	{
		ui_Animation.CloseUIPanel(ui_CharacterInfo.gameObject, 2000f);
	}

	public void UI_LoadEndScreen()
	{
		ui_Animation.OpenUIPanel(ui_CharacterInfo.gameObject, 2000f);
    }
}
