/*
 * Collects inspector references to shared UI pieces and closes the confirmation panel on Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_Permanent : MonoBehaviour
{
    public UI_AudioVolume ui_volume;
    public Currency ui_currency;
    public GameObject ui_settings;
    public Button ui_settingsButton;
    public UIAnimation ui_animation;
    public UI_Energy ui_Energy;
    public UI_Confirm ui_confirm;
   
    public ParticleSystem ui_particles;


    private void Awake()
    {
        ui_confirm.ClosePanel();
    }

}
