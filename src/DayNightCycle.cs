using UnityEngine;
using System.Collections;

public class DayNightCycle : MonoBehaviour {

	public enum DayPhase {
		Night = 0,
		Morning,
		Day,
		Evening,
	}


	public TimeOfDay timeOfDay;

	// This value is used on lights and sprites 
    public static DayPhase phase = DayPhase.Night;
    /// <summary>
    /// Static, so every DayNightCycle writes the same value and the last Update in a frame wins.
    /// </summary>
    public static float EnergyIntensity = 0;

	public float dayCycleLength = 120; // in seconds
	public float currentCycleTime = 0;
	public DayPhase currentPhase = DayPhase.Night;

	public float hoursPerDay = 24; // hours in a day
	public float dawnTimeOffset = 3; //hours
	public int worldTimeHour;

	public Color AmbientColor_fullLight = new Color(222/255f, 228/255f, 222/255f);
	public Color AmbientColor_fullDark = new Color(74/255f, 94/255f, 118/255f);

	// Sun color
	public Color LightColor_Full = new Color(1f, 1f, 1f);
	public Color LightColor_Dark = new Color(140/255f, 160/255f, 1f);

	// Skyboxes
	public Material dawnDuskSkybox;
	public Material daySkybox;
	public Material nightSkybox;

	private float dawnTime = 0; // midnight
	private float dayTime; // 25% into cycle
	private float duskTime; // 50% into cycle
	private float nightTime; // 75% into cycle
	private float quarterDay; // 25% of full day

	private float lightIntensity;

	public Light sunLight;
	public float lightEnergyIntensity = 100f;


	#region Awake, Start, Initialize

	void Awake(){
		Initialize();
	}

	void Initialize(){
		// With a 120 s cycle each quarter is 30 s: day starts at 30, dusk at 60, night at 90.
		quarterDay = dayCycleLength * 0.25f;
		dawnTime = 0;
		dayTime = dawnTime + quarterDay;
		duskTime = dayTime + quarterDay;
		nightTime = duskTime + quarterDay;

		if (sunLight != null) {
			lightIntensity = sunLight.intensity;
		}

		StartCoroutine ("UpdateTimeDate");
	}

	void Reset(){
		dayCycleLength = 120;

		// in game hours
		hoursPerDay = 24; // hours in a day
		dawnTimeOffset = 3; //hours
	}



	#endregion Awake, Start, Initialize

	#region Update
	IEnumerator UpdateTimeDate()
	{
		while (true) {
			timeOfDay.DisplayTime(currentPhase.ToString()+" : "+worldTimeHour.ToString()+":00");
		    yield return new WaitForSeconds(1);
		}
	}

	void Update(){
		phase = currentPhase;

		// set night 
		if (currentCycleTime > nightTime && currentPhase == DayPhase.Evening) {
			SetNight ();
		}

		// set evening 
		else if (currentCycleTime > duskTime && currentPhase == DayPhase.Day) {
			SetDusk ();
		}

		// set day 
		else if (currentCycleTime > dayTime && currentPhase == DayPhase.Morning) {
			SetDay ();
		}

		// set morning 
		else if (currentCycleTime > dawnTime && currentCycleTime < dayTime && currentPhase == DayPhase.Night) {
			SetDawn ();
		}


		// update the world time in hours
		UpdateWorldTime ();

		// lerp the ambient lights and values
		UpdateDaylight ();

		// lerp the sun color and intensity
		UpdateLightIntensity ();


		// increment cycle time until we reach the end of the day
		currentCycleTime += Time.deltaTime;
		// Keeps time in the range 0 up to dayCycleLength, which the quarter boundaries assume.
		currentCycleTime = currentCycleTime % dayCycleLength;
	}


	public void SetDawn(){
		currentPhase = DayPhase.Morning;
	}
	public void SetDay(){
		currentPhase = DayPhase.Day;
	}
	public void SetDusk(){
		currentPhase = DayPhase.Evening;
	}
	public void SetNight(){
		currentPhase = DayPhase.Night;
	}


	void UpdateDaylight(){

		// Dawn
		if(currentPhase == DayPhase.Morning)
		{

			// how far into the time of day are we
			float t = (currentCycleTime - dawnTime) / (quarterDay * 1);

			// update the ambient light color to a light color on Dawn
			RenderSettings.ambientLight = Color.Lerp(AmbientColor_fullDark, AmbientColor_fullLight, t);
			RenderSettings.ambientIntensity = Mathf.Lerp(1.5f, 1.0f, t);

			// light intensity
			sunLight.intensity = Mathf.Lerp(0.5f,1.25f, t);
			sunLight.color = Color.Lerp(LightColor_Dark, LightColor_Full, t);
			sunLight.shadowStrength = Mathf.Lerp(0f,1f, t);
		} else if (currentPhase == DayPhase.Evening)
		{

			// how far into the time of day are we
			float t = (currentCycleTime - duskTime) / (quarterDay * 1);

			// update the ambient light color to a dark color on Dusk
			RenderSettings.ambientLight = Color.Lerp(AmbientColor_fullLight, AmbientColor_fullDark, t);
			RenderSettings.ambientIntensity = Mathf.Lerp(1f, 1.5f, t);

			// light intensity
			sunLight.intensity = Mathf.Lerp(1.25f, 0.5f, t);
			sunLight.color = Color.Lerp(LightColor_Full, LightColor_Dark, t);
			sunLight.shadowStrength = Mathf.Lerp(1f,0f, t);
		}

		// Rotate the sun for whole cycle
		transform.Rotate(-(Vector3.forward * (Time.deltaTime/ (dayCycleLength) * 360f)));
	}

	void UpdateWorldTime(){
		// Range 1 to 24. At 30 s of 120: ceil(6) = 6, plus 3 is 9, then plus 1 gives 10. At 0 s
		// the result is 4.
		worldTimeHour = (int)((Mathf.Ceil((currentCycleTime / dayCycleLength) * hoursPerDay) + dawnTimeOffset) % hoursPerDay) + 1;
	}

	/// <summary>
	/// Rises from 0 to lightEnergyIntensity through Morning, then falls back through Day. With 100:
	/// at 15 s it is 50, at 30 s 100, at 45 s 50. This assumes dawnTime is 0.
	/// </summary>
	void UpdateLightIntensity(){

		// Dawn
		if(currentPhase == DayPhase.Morning)
		{

			// get how far into the day we are
			EnergyIntensity = lightEnergyIntensity * (currentCycleTime / quarterDay);

		}
		// Day
		else if (currentPhase == DayPhase.Day)
		{

			// get how far into the day we are
			EnergyIntensity =  lightEnergyIntensity * (1.0f - ((currentCycleTime - quarterDay) / quarterDay));


		}else{
			// no energy in the evening and at night
			EnergyIntensity = 0;
		}
	}
	#endregion Update
}
