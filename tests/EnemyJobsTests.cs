/*
 * Each test drives one job of the enemy through message calls and checks the resulting fields,
 * animator triggers and spawned objects. Started lets a test change inspector values between
 * construction and Begin, so Awake and Start already see them. Send ticks only the enemy's object
 * with a chosen frame length, while Wall and Hit from ExampleScene fake contacts. Random outcomes
 * are checked against their ranges rather than exact values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is static: one test at a time, each from a new ExampleScene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each job of the enemy, through the example's scene.</summary>
public class EnemyJobsTests {

    /// <summary>The example's scene with the enemy's inspector values changed, after Awake and Start.</summary>
    internal static ExampleScene Started(Action<Enemy> settings)
    {
        // ExampleScene's constructor clears Scene.objects and sets the enemy's defaults (hp 20,
        // speed 0.05, range 10, three bullets).
        ExampleScene scene = new ExampleScene();
        // Runs before Awake and Start, so Start sees these values, including manualSettings.
        settings(scene.enemy);
        scene.Begin();
        return scene;
    }

    internal static void Send(Component target, string message, float deltaTime)
    {
        // Time.deltaTime is global and stays set after the call, so a later message without Send
        // sees the same value.
        Time.deltaTime = deltaTime;
        // Only the target's object receives the message; the player and other objects don't tick.
        target.gameObject.SendMessage(message);
    }

    [Fact]
    public void SpawnLoadsItsSpriteFindsTheSceneAndAppliesThePreset()
    {
        // spriteNr 1 is expected to pick the sprite whose file name is Enemy1, since LoadAll
        // returns sprites sorted by file name.
        ExampleScene scene = Started(e => { e.spriteNr = 1; e.sType = Enemy.shootingTypes.targeting; e.mType = Enemy.movementTypes.axisFollowing; });
        Enemy enemy = scene.enemy;

        Assert.Equal("Enemy1", enemy.currentSprite.sprite.name);
        Assert.Same(scene.bullet, enemy.bullet);
        Assert.Same(scene.player, enemy.player);
        Assert.Same(scene.gameController, enemy.gc);
        Assert.Equal("BoxParticle", enemy.boxParticle.name);
        // With manualSettings left false, the targeting preset overwrites dmg, fire rates, bullet
        // size and bullet speed with these five values.
        Assert.Equal((5f, 3f, 5f, 1f, 2f), (enemy.dmg, enemy.minFireRate, enemy.maxFireRate, enemy.bulletSize, enemy.bulletSpeed));
        Assert.Equal(1, enemy.timeToShot);
        // The player at (3, 5) is further off on y: the first direction is up.
        Assert.Equal(Vector3.up, enemy.targetDir);
    }

    [Fact]
    public void TimedAttackSetsTheTriggerAfterOneSecondAndRollsTheNext()
    {
        ExampleScene scene = Started(e => { });

        // Two half-second updates: after the first no trigger is set, and the second reaches the
        // first shot time of 1 second.
        Send(scene.enemy, "Update", 0.5f);
        Assert.Empty(scene.animator.triggers);
        Send(scene.enemy, "Update", 0.5f);
        Assert.Contains("Attack", scene.animator.triggers);
        // After the attack, the next shot time is expected to be rolled between 0.2 and 0.6.
        Assert.InRange(scene.enemy.timeToShot, 0.2f, 0.6f);
    }

    [Fact]
    public void ShootArmsTheTemplateAndFiresThePattern()
    {
        // manualSettings keeps dmg 7, size 2 and speed 10 instead of a preset.
        ExampleScene scene = Started(e => { e.dType = Enemy.directionsTypes.eight; e.manualSettings = true; e.dmg = 7; e.bulletSize = 2; e.bulletSpeed = 10; });

        // Spawned returns only the new clones, not the template bullet that already exists in the
        // scene.
        List<GameObject> bullets = ExampleScene.Spawned(() => scene.enemy.gameObject.SendMessage("Shoot"));

        // The shared template itself is changed before cloning, so every clone inherits dmg and
        // the Enemy tag.
        Assert.Equal((7f, 10f, "Enemy"), (scene.bullet.GetComponent<Bullet>().dmg, scene.bullet.GetComponent<Bullet>().range, scene.bullet.tag));
        Assert.Equal(Color.red, scene.bullet.GetComponent<SpriteRenderer>().material.color);
        // bulletSize 2 scales all three axes.
        Assert.Equal(new Vector3(2, 2, 2), scene.bullet.transform.localScale);
        Assert.All(bullets, b => Assert.Equal((7f, "Enemy"), (b.GetComponent<Bullet>().dmg, b.tag)));
        // The enemy sits at the origin, so each position is the spawn offset. The expected order
        // runs clockwise from up, with 0.8 on each axis; bulletSpeed 10 gives 15 along the axes
        // and (10, 10) on the diagonals.
        Assert.Equal(new[] {
            (new Vector3(0, .8f, 0), new Vector2(0, 15)), (new Vector3(.8f, .8f, 0), new Vector2(10, 10)),
            (new Vector3(.8f, 0, 0), new Vector2(15, 0)), (new Vector3(.8f, -.8f, 0), new Vector2(10, -10)),
            (new Vector3(0, -.8f, 0), new Vector2(0, -15)), (new Vector3(-.8f, -.8f, 0), new Vector2(-10, -10)),
            (new Vector3(-.8f, 0, 0), new Vector2(-15, 0)), (new Vector3(-.8f, .8f, 0), new Vector2(-10, 10)),
        }, bullets.Select(b => (b.transform.position, b.GetComponent<Rigidbody2D>().velocity)));
    }

    [Fact]
    public void MovementFollowsTheDirectionThatActionPicks()
    {
        ExampleScene scene = Started(e => e.mType = Enemy.movementTypes.axisFollowing);

        // From (0, 0), with targetDir up, one FixedUpdate moves 0.05, the full speed, not 0.05 ×
        // 0.02.
        Send(scene.enemy, "FixedUpdate", 0.02f);
        Assert.Equal(new Vector3(0, 0.05f, 0), scene.enemy.transform.position);

        // From (0, 0.05) the player is 9 off on x and 0.95 on y, so axis following should turn
        // right.
        scene.player.transform.position = new Vector3(9, 1, 0);
        // Two seconds pass more than the longest action time of 1.5, so the action reruns once.
        Send(scene.enemy, "Update", 2);
        Assert.Equal(Vector3.right, scene.enemy.targetDir);
        // The next action time is expected between minActionTime 0.5 and maxActionTime 1.5.
        Assert.InRange(scene.enemy.timeToAction, 0.5f, 1.5f);
    }

    [Fact]
    public void WallsTurnTheNextDirectionAwayFromTheContact()
    {
        ExampleScene scene = Started(e => e.mType = Enemy.movementTypes.randomAxis);

        // Normal (-1, 0) gives left: the new direction follows the normal away from the wall.
        scene.Wall(new Vector2(-1, 0));
        Assert.Equal(Vector3.left, scene.enemy.targetDir);
        scene.Wall(new Vector2(0, 1), "OnCollisionStay2D");
        Assert.Equal(Vector3.up, scene.enemy.targetDir);
    }

    [Fact]
    public void PlayerBulletsTakeHpKnockBackAndKill()
    {
        // hp 8 with two hits of 5: 8 → 3, then 3 → -2, which kills.
        ExampleScene scene = Started(e => e.hp = 8);
        Rigidbody2D body = scene.enemy.GetComponent<Rigidbody2D>();

        scene.Hit("Player", 5, new Vector2(0, 10));
        Assert.Equal(3, scene.enemy.hp);
        // A bullet velocity of (0, 10) with knockBack 2, set on PlayerState in ExampleScene, is
        // expected to push the enemy to (0, 2).
        Assert.Equal(new Vector2(0, 2), body.velocity);
        Assert.Equal(0, scene.gameController.enemyCount);

        List<GameObject> made = scene.Hit("Player", 5, new Vector2(0, 10));
        Assert.Equal(1, scene.gameController.enemyCount);
        Assert.Equal("1", scene.gui.magText.text);
        // The killing hit adds exactly one object, a copy of the BoxParticle prefab, placed where
        // the enemy stood.
        Assert.Equal("BoxParticle(Clone)", Assert.Single(made).name);
        Assert.Equal(scene.enemy.transform.position, made[0].transform.position);
        Assert.DoesNotContain(scene.enemy.gameObject, Scene.objects);
    }

    [Fact]
    public void AHitFlashesRedAndFadesBackToTheSpawnColour()
    {
        Color spawnColour = new Color(0, 0, 1, 1);
        // The spawn colour is set before Start, so it is the colour the fade returns to.
        ExampleScene scene = Started(e => { e.GetComponent<SpriteRenderer>().color = spawnColour; e.animSpeed = 0.5f; });

        scene.Hit("Player", 1, new Vector2(1, 0));
        Send(scene.enemy, "Update", 0.1f);
        Assert.Equal(0, scene.animator.speed);
        // 0.6 is 1 − 0.4, where 0.4 is colorSpeed 4 × 0.1 s along Color.Lerp from red to the blue
        // spawn colour; the animator is paused at speed 0 while the flash lasts.
        Assert.Equal(0.6f, scene.enemy.currentSprite.color.r, 4);

        Send(scene.enemy, "Update", 0.1f);
        Send(scene.enemy, "Update", 0.1f);
        // After 0.3 s the fade has passed its end and the colour is exactly the spawn colour;
        // animator speed is back to animSpeed 0.5.
        Assert.Equal(spawnColour, scene.enemy.currentSprite.color);
        Assert.Equal(0.5f, scene.animator.speed);
    }
}
