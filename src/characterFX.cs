using UnityEngine;

/// <summary>
/// Sits on a character model and holds the jetpack effects placed on that model, so each character
/// brings its own. SetFx hands them to the FlightControlled that flies the model.
/// </summary>
public class characterFX : MonoBehaviour
{
    [Header("Jetpack Trails")]
    public ParticleSystem jetpackParticles;
    public ParticleSystem jetpackParticles_TouchEffect;
    public TrailRenderer trail;
    public ParticleSystem darkSmokeParticles;

    public void SetFx(FlightControlled _flightControlled)
    {
        _flightControlled.jetpackParticles = jetpackParticles;
        _flightControlled.jetpackParticles_TouchEffect = jetpackParticles_TouchEffect;
        _flightControlled.trail = trail;
        _flightControlled.darkSmokeParticles = darkSmokeParticles;
    }
}
