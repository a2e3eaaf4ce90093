using UnityEngine;

/// <summary>
/// A simple screen shot tool that makes PNG files from in-game view when key SPACE is released
/// </summary>
public class ScreenshotTaker : MonoBehaviour {
	public int series = 0;
	private int _screenshotNr = 0;

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.Space)) {
			_screenshotNr++;

			// The last argument multiplies resolution: with 4, a 1920x1080 screen gives a
			// 7680x4320 image.
			Application.CaptureScreenshot ("Screenshots/" + "Screenshot" + series + "_screenshotNr_" + _screenshotNr + ".png", sizeMultiplyer);


		}


	}
	public int sizeMultiplyer = 4;
}
