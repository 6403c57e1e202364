/// <summary>
/// The local player's stats. knockBack scales how far the player's bullets push an enemy.
/// </summary>
public class PlayerData {

    public float knockBack;
}
