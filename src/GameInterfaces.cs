/*
 * Contracts for resource containers, flight forces, character needs, special abilities,
 * triggerable children and animated UI panels. Containers trade ElementCollection values, and
 * specials get the FlightControlled they act on when started.
 */
using UnityEngine;

public interface IContainer {
    void PutResource(ElementCollection resource);
    /// <summary>
    /// TakeResource returns an ElementCollection rather than a bool.
    /// </summary>
    ElementCollection TakeResource(ElementCollection resoure);
    bool HasResource(ElementCollection resource);
}

public interface IForce {
    Rigidbody2D rigidBody2D { get; set; }
    void AddForce();
    void Rotate();
    void SwipeForward();
    void SwipeBackwards();
    void FlyToLocation(Vector3 location);
    void FlipDirection();
    float GetRotationValue();
    void BounceForce(Vector2 _force);
}

public interface INeed {
    bool Done { get; }
    /// <summary>
    /// localCharacter is set-only, so a need is handed its character but does not expose it.
    /// </summary>
    Character localCharacter { set; }
    void CheckNeed();
    void Solve();
}

public interface ISpecial {
    string SpecialDesciption { get; set; }
    /// <summary>
    /// TakeForceControl is a settable flag on the special, read alongside IsOn.
    /// </summary>
    bool TakeForceControl { get; set; }
    bool IsOn { get; set; }
    void StartSpecial(FlightControlled flightControlled);
    void UpdateSpecial();
    void EndSpecial();
}

public interface TriggerChild {
    void Triggered();
    void ResetObject();
}

public interface UIPanelAnimation {
    void OpenPanel();
    void ClosePanel();
    void DisablePanel();
}
