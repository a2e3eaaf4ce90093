/*
 * Keeps the town scene's panels in step with the camera. Opening the debug or character info panel
 * turns ProCamera2D panning and zooming off, and closing the debug panel or cancelling turns it
 * back on. The confirm and character info panels are kept in static fields found in Awake and
 * closed in Start. Start also fetches the pan-and-zoom component, and SetCameraPan does nothing
 * until that component is found.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using static Globals;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [Header("Info Menu")]
    public GameObject ConfirmPanel;
    public GameObject CharacterInfoPanel;
    static ModalConfirmPanel _confirmPanel;
	static CharacterInfoPanel _characterInfoPanel;

	public UnlockPanel unlockPanel;
    public Shop shop;
    public GameObject DebugPanel;

    private void Awake ()
    {
		_confirmPanel = ModalConfirmPanel.Instance ();
		_characterInfoPanel = CharacterInfoPanel.GetComponent<CharacterInfoPanel> ();
	}

    [HideInInspector]
    public static bool BuildingSelected = false;
    
    ProCamera2DPanAndZoom _panAndZoom;

    void Start ()
    {
        _confirmPanel.ClosePanel ();
		_characterInfoPanel.CloseMenu ();
        _panAndZoom = ProCamera2D.Instance.gameObject.GetComponent<ProCamera2DPanAndZoom>();
    }

    public void OpenDebugPanel()
    {
        SetCameraPan(false);
        GameGlobals.uiAnimation.OpenUIPanel(DebugPanel, 2000);
    }

    public void CloseDebugPanel()
    {
        SetCameraPan(true);
        GameGlobals.uiAnimation.CloseUIPanel(DebugPanel, Vector2.down, true, 2000);
    }

	public void CloseCharacterInfo()
    {
		_characterInfoPanel.CloseMenu ();
	}
    
	public void OpenCharacterInfo (CharacterTown _character)
    {
        SetCameraPan(false);

        _characterInfoPanel.gameObject.SetActive(true);
        _characterInfoPanel.OpenInfoBar(_character);
    }
   
	public void CloseInfoPanel()
    {
		CancelPanel ();
	}

	public void CancelPanel()
    {
        SetCameraPan(true);
	}

	public void DisplayConfirmMessage(string _message)
    {
        SetCameraPan(true);

        ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
		// The single button closes the same panel instance again.
		EventButtonDetails okayButton = new EventButtonDetails ()
		{
			action = () => confirmPanel.ClosePanel (),
			buttonTitle = "Close"

		};

		confirmPanel.NewChoice (okayButton, _message);
	}
    /// <summary>
    /// Last pan state applied; it stays unchanged when no pan-and-zoom component was found.
    /// </summary>
    public bool CameraPan = true;
    public void SetCameraPan(bool _on)
    {
        if (_panAndZoom != null)
        {
            CameraPan = _on;
            _panAndZoom.AllowPan = _on;
            _panAndZoom.AllowZoom = _on;
        }

    }

  

}
