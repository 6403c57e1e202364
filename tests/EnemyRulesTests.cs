/*
 * Checks the rules beneath the jobs, in three groups: shooting, movement, and hits and spawning.
 * The groups reuse Started and Send from EnemyJobsTests through using static, so every test again
 * starts from a new ExampleScene. Random rules are checked by repetition: 40 starts, 20 walls, or
 * up to 40 direct Action calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static EnemyJobsTests;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class ShootingRulesTests {

    /// <summary>
    /// Only the objects that the Shoot message adds, in spawn order.
    /// </summary>
    static List<GameObject> Shoot(ExampleScene scene) => ExampleScene.Spawned(() => scene.enemy.gameObject.SendMessage("Shoot"));

    [Fact]
    public void PresetsApplyOnlyWithoutManualSettings()
    {
        Enemy preset = Started(e => e.bulletSpeed = 3).enemy;
        // Without manualSettings the preset replaces bulletSpeed 3 with 600 and sets dmg to 5.
        Assert.Equal((5f, 600f), (preset.dmg, preset.bulletSpeed));
        Enemy manual = Started(e => { e.bulletSpeed = 3; e.manualSettings = true; }).enemy;
        // With manualSettings the 3 stays, and dmg keeps the 0 that ExampleScene never changes.
        Assert.Equal((0f, 3f), (manual.dmg, manual.bulletSpeed));
    }

    [Fact]
    public void ANonShooterNeverAttacks()
    {
        ExampleScene scene = Started(e => e.sType = Enemy.shootingTypes.nonShooter);
        // Ten one-second updates, far past the usual one-second first shot, still set no trigger.
        for (int i = 0; i < 10; i++) Send(scene.enemy, "Update", 1);
        Assert.Empty(scene.animator.triggers);
    }

    [Fact]
    public void RandomizeEnemyGivesOnlyDirectionsOrTargeting()
    {
        HashSet<Enemy.shootingTypes> seen = new HashSet<Enemy.shootingTypes>();
        for (int i = 0; i < 40; i++)
            seen.Add(Started(e => { e.sType = Enemy.shootingTypes.nonShooter; e.randomizeEnemy = true; }).enemy.sType);
        Assert.Equal(new[] { Enemy.shootingTypes.directions, Enemy.shootingTypes.targeting }, seen.OrderBy(s => s));
    }

    [Theory]
    [InlineData(3, new[] { -10f, 0f, 10f })]
    [InlineData(4, new[] { -15f, -5f, 5f, 15f })]
    public void TargetingSpreadsSymmetricallyAroundTheLineToThePlayer(int amount, float[] angles)
    {
        ExampleScene scene = Started(e => { e.sType = Enemy.shootingTypes.targeting; e.bulletAmount = amount; });
        // The angle from the enemy at the origin to the player at (3, 5).
        double aim = Math.Atan2(5, 3);

        // Three bullets are expected 10° apart around that line; four are expected at ±5° and
        // ±15°, so no bullet flies straight at the player.
        List<GameObject> bullets = Shoot(scene);

        float[] spread = bullets.Select(b => b.GetComponent<Rigidbody2D>().velocity)
            .Select(v => (float)((Math.Atan2(v.y, v.x) - aim) * 180 / Math.PI)).OrderBy(a => a).ToArray();
        Assert.Equal(angles.Length, spread.Length);
        // Angles are compared to three decimal places.
        for (int i = 0; i < angles.Length; i++) Assert.Equal(angles[i], spread[i], 3);
        // Every bullet is expected to spawn 0.8 from the enemy at the origin.
        Assert.All(bullets, b => Assert.Equal(0.8f, b.transform.position.magnitude, 4));
    }

    [Theory]
    [InlineData(Enemy.directionsTypes.oneMovementAxis, 0, -1, new[] { 0f, -15f })]
    [InlineData(Enemy.directionsTypes.twoShotBasedOnAxis, -1, 0, new[] { 15f, 0f, -15f, 0f })]
    public void AxisPatternsFollowTargetDir(Enemy.directionsTypes pattern, float x, float y, float[] velocities)
    {
        ExampleScene scene = Started(e => { e.dType = pattern; e.mType = Enemy.movementTypes.randomBounces; e.manualSettings = true; e.bulletSpeed = 10; });
        // Set after Start, so whatever direction Start chose is replaced directly.
        scene.enemy.targetDir = new Vector3(x, y, 0);

        // Velocities are flattened into x, y pairs in spawn order.
        Assert.Equal(velocities, Shoot(scene).SelectMany(b => new[] { b.GetComponent<Rigidbody2D>().velocity.x, b.GetComponent<Rigidbody2D>().velocity.y }));
    }

    [Fact]
    public void RandomDirectionsWithNoBulletsFiresNothing()
    {
        ExampleScene scene = Started(e => { e.sType = Enemy.shootingTypes.randomDirections; e.bulletAmount = 0; });
        Assert.Empty(Shoot(scene));
    }
}

public class MovementRulesTests {

    [Fact]
    public void AStunnedEnemyNeitherMovesNorTurns()
    {
        ExampleScene scene = Started(e => e.mType = Enemy.movementTypes.axisFollowing);
        // Set after Start, so Start's first direction (up, toward the player at (3, 5)) is already
        // chosen.
        scene.enemy.stunned = true;
        scene.player.transform.position = new Vector3(9, 1, 0);

        // A step and two seconds that would move the enemy and turn it toward the player at (9, 1)
        // must change neither.
        Send(scene.enemy, "FixedUpdate", 0.02f);
        Send(scene.enemy, "Update", 2);
        Assert.Equal(new Vector3(0, 0, 0), scene.enemy.transform.position);
        Assert.Equal(Vector3.up, scene.enemy.targetDir);
    }

    [Fact]
    public void ATargetingBouncerIsPushedAtThePlayer()
    {
        // Start is expected to push a targeting bouncer along the line to the player at (3, 5).
        Vector2 targeting = Started(e => e.mType = Enemy.movementTypes.targetingBouncer).enemy.GetComponent<Rigidbody2D>().velocity;
        // So y/x of the velocity is 5/3.
        Assert.Equal(5 / 3f, targeting.y / targeting.x, 4);
        // Speed is expected between minBounceForce 1 and maxBounceForce 3, with a small float
        // allowance.
        Assert.InRange(((Vector3)targeting).magnitude, 1 - 1e-4f, 3 + 1e-4f);
    }

    [Fact]
    public void RandomBouncesIgnoresWalls()
    {
        ExampleScene scene = Started(e => e.mType = Enemy.movementTypes.randomBounces);
        Rigidbody2D body = scene.enemy.GetComponent<Rigidbody2D>();
        Vector2 before = body.velocity;

        // Neither a first contact nor a lasting one may change the velocity.
        scene.Wall(new Vector2(-1, 0));
        scene.Wall(new Vector2(-1, 0), "OnCollisionStay2D");
        Assert.Equal(before, body.velocity);
    }

    [Fact]
    public void AWallNarrowsRandomDirectionsToItsSideOnlyForThatAction()
    {
        ExampleScene scene = Started(e => e.mType = Enemy.movementTypes.randomStatic);
        for (int i = 0; i < 20; i++)
        {
            // A wall with normal (1, -1) must keep each new direction on its side: x no less than
            // 0 and y no more than 0.
            scene.Wall(new Vector2(1, -1));
            Assert.InRange(scene.enemy.targetDir.x, 0, 1);
            Assert.InRange(scene.enemy.targetDir.y, -1, 0);
        }
        bool widened = false;
        // Direct Action calls must sooner or later leave that quarter, showing the narrowing lasts
        // only one action.
        for (int i = 0; i < 40 && !widened; i++)
        {
            scene.enemy.Action();
            widened = scene.enemy.targetDir.x < 0 || scene.enemy.targetDir.y > 0;
        }
        Assert.True(widened);
    }
}

public class HitAndSpawnRulesTests {

    [Fact]
    public void ATriggerNotTaggedPlayerDoesNothing()
    {
        ExampleScene scene = Started(e => { });
        // A trigger tagged Enemy must leave hp at 20, velocity at zero and the colour at the
        // SpriteRenderer's white.
        scene.Hit("Enemy", 5, new Vector2(0, 10));
        Assert.Equal(20, scene.enemy.hp);
        Assert.Equal(new Vector2(0, 0), scene.enemy.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Color.white, scene.enemy.currentSprite.color);
    }

    [Fact]
    public void ActionOnImpactRerunsAction()
    {
        ExampleScene scene = Started(e => { e.mType = Enemy.movementTypes.axisFollowing; e.actionOnImpact = true; });
        // The player is 9 off on x and about 1 on y, so a rerun action should turn left.
        scene.player.transform.position = new Vector3(-9, 1, 0);
        scene.Hit("Player", 1, new Vector2(0, 10));
        Assert.Equal(Vector3.left, scene.enemy.targetDir);
    }

    [Fact]
    public void ASpriteNrPastTheLoadedSpritesThrowsInStart()
    {
        // Start is expected to index the loaded sprites with spriteNr, and index 2 lies past them.
        // DoNotWrapExceptions in the stub's SendMessage lets the IndexOutOfRangeException surface
        // unwrapped.
        Assert.Throws<IndexOutOfRangeException>(() => Started(e => e.spriteNr = 2));
    }

    [Fact]
    public void AClearedRoomSwitchesTheEnemyOffBeforeItLoadsAnything()
    {
        ExampleScene scene = new ExampleScene();
        // Set before Begin, so Awake and Start see the cleared room; Started is not used because
        // its settings reach only the enemy.
        scene.gameController.roomCleared = true;
        scene.Begin();

        // The enemy is off, with no bullet template and no sprite loaded.
        Assert.False(scene.enemy.gameObject.activeSelf);
        Assert.Null(scene.enemy.bullet);
        Assert.Null(scene.enemy.currentSprite);
        // SendMessage skips inactive objects, so even five seconds set no trigger.
        Send(scene.enemy, "Update", 5);
        Assert.Empty(scene.animator.triggers);
    }
}
