/*
 * Plain data holders with no behaviour of their own. EventButtonDetails describes one button: its
 * title, background sprite, a reference object, a parameterless click action and a deactivated
 * flag. ModalPanelDetails groups a panel's title, question text, icon and background images with
 * many such button slots, each a separate field.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class EventButtonDetails
{

    public string buttonTitle;
    public Sprite buttonBackground;
    public GameObject referenceObject;
    public UnityEngine.Events.UnityAction action;
    public bool Deactivated;

}


public class ModalPanelDetails
{

    public string title;
    public string question;
    public Sprite iconImage;
    public Sprite panelBackgroundImage;
    public EventButtonDetails button1Details;
    public EventButtonDetails button2Details;
    public EventButtonDetails button3Details;
    public EventButtonDetails button4Details;
    public EventButtonDetails buildingDetails;
    public EventButtonDetails yesButtonDetails;
    public EventButtonDetails removeBuildingDetails;
    public EventButtonDetails addProduceDetails;
    public EventButtonDetails chooseProduceTypeDetails;
    public EventButtonDetails confirmButtonDetails;
    public EventButtonDetails confirmProduceDetails;
}
