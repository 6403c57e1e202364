using UnityEngine;

public class Bullet : MonoBehaviour {

    public float dmg;
    public float range;

    void OnTriggerEnter2D(Collider2D other)
    {
        // A player's bullet tints the enemy it touches exactly red, which Enemy.Update takes as a
        // hit and fades back. The damage itself is read by the enemy's own trigger.
        if (gameObject.tag == "Player" && other.GetComponent<Enemy>() != null)
        {
            other.GetComponentInChildren<SpriteRenderer>().color = Color.red;
        }
    }
}
