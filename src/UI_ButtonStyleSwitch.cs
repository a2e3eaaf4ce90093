/*
 * Switches a button between highlighted and normal looks by tinting its line, icon and text purple
 * for SetHighlight(true) and blue otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ButtonStyleSwitch : MonoBehaviour
{
    public Image Gradient;
    public Image Line;
    public Image Icon;
    public Image Fill;
    public TMPro.TextMeshProUGUI TextField;
    public Color Purple;
    public Color Purple_alpha;
    public Color Blue;
    public Color Blue_alpha;

    public void SetHighlight(bool _on)
    {
        if( _on)
        {
            Line.color = Purple;
            Icon.color = Purple;
            TextField.color = Purple;
        }
        else
        {
            Line.color = Blue;
            Icon.color = Blue;
            TextField.color = Blue;
        }
    }
}
