using UnityEngine;

/// <summary>
/// The player's object. Enemies find it with FindObjectOfType and aim and move at its position.
/// </summary>
public class Player : MonoBehaviour {
}
