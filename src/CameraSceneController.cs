using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// Sets the camera up for the main menu (rooms, pan and zoom) or for a level (following the
/// character); _transitionFX fades between them.
/// </summary>
public class CameraSceneController : MonoBehaviour
{
    public ProCamera2DTransitionsFX _transitionFX;
    public ProCamera2DRooms _cameraRooms;
    public ProCamera2DPanAndZoom _panAndZoom;
    [Tooltip("The character the camera follows in the levels")]
    public Transform _characterTarget;

    public void SetCameraState(MainGameState _state)
    {
        switch (_state)
        {
            case MainGameState.mainMenu:
                ProCamera2D.Instance.RemoveCameraTarget(_characterTarget);
                _cameraRooms.enabled = true;
                _panAndZoom.enabled = true;
                break;

            case MainGameState.levels:
                _cameraRooms.enabled = false;
                _panAndZoom.enabled = false;
                // The character is the only target, and the first one, which the cinematics
                // fade out while they focus elsewhere.
                ProCamera2D.Instance.CameraTargets.Clear();
                ProCamera2D.Instance.AddCameraTarget(_characterTarget);
                break;
        }
    }
}
