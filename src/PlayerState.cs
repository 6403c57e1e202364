/*
 * Holds the local player's stats, reachable through Instance once Awake runs.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour {

    public static PlayerState Instance;

    public PlayerData localPlayerData = new PlayerData();

    void Awake()
    {
        Instance = this;
    }
}
