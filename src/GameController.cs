/*
 * Holds the room-cleared flag and kill count, reachable through Instance once Awake runs.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public static GameController Instance;

    public bool roomCleared;
    public int enemyCount;

    void Awake()
    {
        Instance = this;
    }
}
