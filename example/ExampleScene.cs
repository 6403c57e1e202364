using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that the engine would load for one enemy, and the engine's part in playing it: the
/// messages it sends, the frames it runs, the attack clip's event and the contacts it reports.
/// </summary>
public class ExampleScene {

    public GameController gameController;
    public GameGUI gui;
    public Player player;
    public GameObject bullet;
    public Enemy enemy;
    public Animator animator;

    public ExampleScene()
    {
        Scene.objects.Clear();
        gameController = new GameObject("GameController").AddComponent<GameController>();
        new GameObject("PlayerState").AddComponent<PlayerState>().localPlayerData.knockBack = 2;
        GameObject canvas = new GameObject("GameGUI");
        gui = canvas.AddComponent<GameGUI>();
        gui.magText = canvas.AddComponent<Text>();
        player = new GameObject("Player").AddComponent<Player>();
        player.transform.position = new Vector3(3, 5, 0);

        bullet = new GameObject("Bullet");
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<SpriteRenderer>();

        GameObject body = new GameObject("Enemy");
        body.AddComponent<Rigidbody2D>();
        animator = body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Collider2D>();
        enemy = body.AddComponent<Enemy>();
        enemy.mType = Enemy.movementTypes.randomAxis;
        enemy.hp = 20;
        enemy.speed = 0.05f;
        enemy.animSpeed = 1;
        enemy.colorSpeed = 4;
        enemy.range = 10;
        enemy.bulletAmount = 3;
        enemy.minActionTime = 0.5f;
        enemy.maxActionTime = 1.5f;
        enemy.minBounceForce = 1;
        enemy.maxBounceForce = 3;
    }

    /// <summary>Sends the message to every object in the scene; inactive ones ignore it.</summary>
    public void Broadcast(string message)
    {
        foreach (GameObject o in Scene.objects.ToArray()) o.SendMessage(message);
    }

    public void Begin()
    {
        Broadcast("Awake");
        Broadcast("Start");
    }

    /// <summary>One frame and one physics step of dt seconds. Where the enemy has set its "Attack"
    /// trigger, the attack clip's event calls Shoot: the bullets it made are returned, else null.</summary>
    public List<GameObject> Frame(float dt)
    {
        Time.deltaTime = dt;
        Broadcast("Update");
        Broadcast("FixedUpdate");
        return animator.triggers.Remove("Attack") ? Spawned(() => enemy.gameObject.SendMessage("Shoot")) : null;
    }

    /// <summary>The objects that the action adds to the scene.</summary>
    public static List<GameObject> Spawned(System.Action action)
    {
        List<GameObject> before = Scene.objects.ToList();
        action();
        return Scene.objects.Except(before).ToList();
    }

    /// <summary>An untagged wall touches the enemy; normal points from the wall back at it.</summary>
    public void Wall(Vector2 normal, string message = "OnCollisionEnter2D")
    {
        GameObject wall = new GameObject("Wall");
        enemy.gameObject.SendMessage(message, new Collision2D { gameObject = wall, contacts = new[] { new ContactPoint2D { normal = normal } } });
        Object.Destroy(wall);
    }

    /// <summary>A bullet with that tag flies into the enemy, and each side is told of the other.
    /// Returns what the hit made.</summary>
    public List<GameObject> Hit(string tag, float dmg, Vector2 velocity)
    {
        GameObject shot = new GameObject("PlayerBullet") { tag = tag };
        shot.AddComponent<Bullet>().dmg = dmg;
        shot.AddComponent<Rigidbody2D>().velocity = velocity;
        Collider2D shotCollider = shot.AddComponent<Collider2D>();
        List<GameObject> made = Spawned(() => {
            shot.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
            enemy.gameObject.SendMessage("OnTriggerEnter2D", shotCollider);
        });
        Object.Destroy(shot);
        return made;
    }
}
