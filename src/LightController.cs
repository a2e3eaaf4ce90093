/*
 * Toggles a glow object on and off, starting switched off when the component wakes.
 */
using UnityEngine;

public class LightController : MonoBehaviour 
{
	public GameObject Glow;

	private bool isOn = false;

	public void TurnOn()
	{
		Glow.SetActive(true);
		isOn = true;
	}

	public void TurnOff()
	{
		Glow.SetActive(false);
		isOn = false;
	}

	void Awake()
	{
		TurnOff();
	}
}
