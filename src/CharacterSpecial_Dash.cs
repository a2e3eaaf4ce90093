using UnityEngine;

/// <summary>
/// The characters' special, the dash: a short burst along the swipe direction, during which the
/// fall is weakened.
/// </summary>
public class CharacterSpecial_Dash : MonoBehaviour, ISpecial
{
    public float DashSpeed = 30f;
    public float DashTime = 0.3f;

    FlightControlled flightControlled;
    float timer;

    public string SpecialDesciption { get; set; } = "Dash";
    public bool TakeForceControl { get; set; }
    public bool IsOn { get; set; }

    public void StartSpecial(FlightControlled _flightControlled)
    {
        flightControlled = _flightControlled;
        IsOn = true;
        timer = DashTime;
        flightControlled.RB2d.velocity = (Vector2)flightControlled.TargetSwipeDirection * DashSpeed;
    }

    public void UpdateSpecial()
    {
        timer -= Time.fixedDeltaTime;
        if (timer <= 0)
        {
            EndSpecial();
        }
    }

    public void EndSpecial()
    {
        IsOn = false;
        flightControlled.IsSwiped = false;
    }
}
