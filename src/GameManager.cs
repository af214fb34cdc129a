using UnityEngine;

/// <summary>
/// Holds the counts of the game scene that the HUD shows.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int Killed;
    public int Score;
}
