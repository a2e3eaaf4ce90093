using UnityEngine;

/// <summary>
/// The level's controller.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    void Awake()
    {
        gameManager = this;
    }
}
