/*
 * Animates a pressable sprite button. Pressing moves it down by maxYOffset from its resting local
 * position and fades a glow in; releasing snaps it back and fades the glow out. Triggered tweens
 * the same press with a bounce when the button is not already pressed.
 */
using UnityEngine;
using DG.Tweening;

public class UI_ActivationButton : MonoBehaviour
{
    public bool IsPressed;
    public SpriteRenderer Btn_Button;
    public SpriteRenderer Btn_Glow;
    public SpriteRenderer Btn_cover;
    Vector3 startPos = Vector3.zero;
    public float maxYOffset = -5;

	// Use this for initialization
	void Awake ()
    {
        startPos = Btn_Button.transform.localPosition;	
	}

    public void SetPressed( bool _isPressed)
    {
        IsPressed = _isPressed;
        // If startPos is still zero, the current position is taken as the resting one before any
        // offset is applied.
        if(startPos == Vector3.zero)
        {
            startPos = Btn_Button.transform.localPosition;
        }
        if (_isPressed)
        {
            // Move button down
            Vector3 newPos = startPos;
            newPos.y += maxYOffset;
            // Enable Glow
            SetGlow();

            Btn_Button.transform.localPosition = newPos;
        }
        else
        {
            // Disable GLOW
            Btn_Glow.DOFade(0, 0.1f);
            // Move button up again
            Btn_Button.transform.localPosition = startPos;
        }
    }

    void SetGlow()
    {
        //Enable Glow
        Btn_Glow.DOFade(1, 1.5f).SetEase(Ease.InOutElastic);
    }

    public void Triggered()
    {
        if (!IsPressed)
        {
            Btn_Button.transform.DOLocalMoveY(startPos.y + maxYOffset, 1).SetEase(Ease.OutBounce);
            SetGlow();
        }
    }

    public void SetTriggerAmount( float _amount )
    {
        // Applies half the amount. With maxYOffset -5, an amount of 1 lowers the button by 2.5,
        // and an amount of 2 reaches the full press.
        Btn_Button.transform.localPosition = startPos + new Vector3(0, maxYOffset * (_amount/2.0f), 0);
    }
    public void SetColor( Color _color)
    {
        Btn_Glow.color = _color;
        Btn_Button.color = _color;
    }

}
