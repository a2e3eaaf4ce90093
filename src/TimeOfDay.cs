/*
 * Writes a given time string into a UI Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeOfDay : MonoBehaviour
{
    public Text timeDisplay;
	
	public void DisplayTime(string _time)
    {
        timeDisplay.text = _time;
    }
}
