/*
 * Carries a fixed minimum and maximum as a Unity property attribute for field drawers.
 */
using UnityEngine;

public class MinMaxSliderAttribute : PropertyAttribute { 
    public readonly float max;
    public readonly float min  ;

    public MinMaxSliderAttribute(float min_, float max_) {
        this.min = min_;
        this.max = max_;
    }
}
