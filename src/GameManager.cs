using UnityEngine;

/// <summary>
/// Holds the player's coins, which ScoreManager shows.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int coin;
}
