/*
 * Caches the Toggle on its own GameObject when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetControlToggle : MonoBehaviour
{
    Toggle thisToggle;

    void Awake()
    {
        thisToggle = GetComponent<Toggle>();
    }
    void Start ()
    {

    }
    public void SwitchToggle()
    {
      
    }
}
