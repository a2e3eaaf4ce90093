/*
 * Fills one header and amount row with an optional icon and one of two yellow and dark-blue
 * schemes, and shows or hides it through its CanvasGroup alpha.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;
using DG.Tweening;



public class UI_EndContentElement : MonoBehaviour
{
	public TextMeshProUGUI HeaderText;
	public TextMeshProUGUI AmountText;

	public Image Icon;
	public Image panelBG;
	public Image amountBG;

	public Color DarkBlue;
	public Color Yellow;

	public CanvasGroup Panel;

	public void loadContent(string _header, string _amount, Sprite _icon, bool _IsLight)
	{
		SetActive(true);

		HeaderText.text = _header;
		AmountText.text = _amount;

		if (_icon != null)
		{
			Icon.gameObject.SetActive(true);
			Icon.sprite = _icon;
		}
		else
		{
			Icon.gameObject.SetActive(false);
		}

		// Light means a yellow panel with dark-blue header and a dark-blue amount box with yellow
		// text; otherwise the colors swap.
		if (_IsLight)
		{
			panelBG.color = Yellow;
			amountBG.color = DarkBlue;
			HeaderText.color = DarkBlue;
			AmountText.color = Yellow;
		}
		else
		{
			panelBG.color = DarkBlue;
			amountBG.color = Yellow;
			HeaderText.color = Yellow;
			AmountText.color = DarkBlue;
		}
	}

    /// <summary>
    /// Only alpha changes; the GameObject stays active.
    /// </summary>
    public void SetActive(bool active)
    {
        if (active)
        {
            Panel.alpha = 1;
        }
        else
        {
            Panel.alpha = 0;
        }
    }
}
