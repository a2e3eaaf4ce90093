/*
 * Plays the assigned particle system when TurnOn is called.
 */
using UnityEngine;

public class JetpackControl : MonoBehaviour
{
    public ParticleSystem ps;

    bool isOn = false;
    
    public void TurnOn()
    {
        ps.Play();
    }

    public void TurnOff()
    {
        
    }
}
