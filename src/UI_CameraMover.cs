/*
 * Moves the camera to a ProCamera2D room by index when GoToTarget is called, passing true as
 * EnterRoom's second argument.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_CameraMover : MonoBehaviour
{
    public Camera targetCamera;
    [Tooltip("The first Room")]
    public GameObject target1;
    [Tooltip("The second Room")]
    public GameObject target2;

    public ProCamera2DRooms cameraRooms;

    public void GoToTarget( int nr)
    {
            cameraRooms.EnterRoom(nr, true);

    }




}
