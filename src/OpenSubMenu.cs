using UnityEngine;
using DG.Tweening;

//USAGE//
//Place this componenet on any UI element you wish to open a submenu
//Place menu you wish to open in 'subMenu'
public class OpenSubMenu : MonoBehaviour
{     
    public GameObject subMenu;

    private bool IsOpen;

    void Awake ()
    {
        
    }

    void Start()
    {
        CloseSubMenu();
    }

    /// <summary>
    /// Toggles, so a second call closes the menu.
    /// </summary>
    public void openSubMenu()
    {
        if (IsOpen == true)
        {
            CloseSubMenu();
        }
        else
        {
            // The menu is activated in the same frame the grow tween starts, so the scale
            // animation is visible; a hide still pending from a close is cancelled.
            CancelInvoke("SetNonActive");
            subMenu.transform.DOScale(1, 0.5f);
            IsOpen = true;                 
            subMenu.SetActive(true);
        }
	}

    void SetNonActive()
    {
        subMenu.SetActive(false);
    }

    /// <summary>
    /// Close the submenu
    /// </summary>
    public void CloseSubMenu()
    {       
        IsOpen = false;
        subMenu.transform.DOScale(0.1f, 0.5f);
        // The delay matches the 0.5 s shrink tween so the menu is hidden only after the animation
        // ends.
        Invoke("SetNonActive",0.5f);
    }

}
