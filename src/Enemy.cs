/*
 * Drives one enemy in a 2D Unity scene. Start configures it from resources and presets, Update
 * counts down a shot timer and an action timer, and FixedUpdate moves it along targetDir. The
 * movement type decides both how Action picks a new direction or force and how Move applies it on
 * each physics step. The shooting and direction types decide the bullet pattern that Shoot clones
 * from one template bullet shared through the scene. minX, maxX, minY and maxY are shared state: a
 * collision narrows them to one side of the contact normal, calls Action, then restores the full
 * -1..1 range. Hits from triggers tagged Player lower hp, and only the first hit that takes hp to
 * zero or below counts the kill and destroys the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance keeps its own timers and direction, but all instances clone from and reconfigure
/// the same template bullet object.
/// </summary>
public class Enemy : MonoBehaviour {

    /// <summary>
    /// Selects the pattern family in Shoot and the preset in SetEnemy. nonShooter also stops the
    /// shot timer in Update.
    /// </summary>
    public shootingTypes sType;
    /// <summary>
    /// Read only when sType is directions, to pick which fixed directions Shoot fires along.
    /// </summary>
    public directionsTypes dType;
    /// <summary>
    /// Selects how Action sets targetDir or applies a force, and how Move turns targetDir into
    /// motion. wallBouncer also freezes the action timer in Update.
    /// </summary>
    public movementTypes mType;
    /// <summary>
    /// When true, SetEnemy keeps the inspector values for damage, fire rate, bullet size and bullet
    /// speed instead of the per-type preset.
    /// </summary>
    public bool manualSettings;

    public float drag;

    public float dmg;
    /// <summary>
    /// Bounds in seconds for the random wait between Attack triggers. The float Random.Range can
    /// return either end.
    /// </summary>
    public float minFireRate, maxFireRate;
    /// <summary>
    /// Force range used only by the randomBounces and targetingBouncer branches of Action.
    /// </summary>
    public float minBounceForce, maxBounceForce;
    /// <summary>
    /// Bounds in seconds for the wait between timed Action calls.
    /// </summary>
    public float minActionTime, maxActionTime;
    public float bulletSize;
    /// <summary>
    /// For targeting, values 1 to 6 each have their own spread and every other value gives seven
    /// bullets. For randomDirections it is the loop count, so zero or less fires nothing.
    /// </summary>
    public int bulletAmount;
    public float bulletSpeed;
    public float hp;
    public float range;
    /// <summary>
    /// Distance per physics step, not per second, because Move calls MovePosition with targetDir *
    /// speed on every FixedUpdate. At the default 50 steps per second, speed 0.1 with a unit
    /// targetDir covers 5 units a second.
    /// </summary>
    public float speed;
    /// <summary>
    /// Current movement direction. Action writes it, and so does Move for following. Move reads it,
    /// and so do Shoot's oneMovementAxis and twoShotBasedOnAxis patterns.
    /// </summary>
    public Vector3 targetDir;
    /// <summary>
    /// While true, both Move and Action do nothing. Start sets it to false.
    /// </summary>
    public bool stunned;
    /// <summary>
    /// When true, every player hit also calls Action at once, outside the timer.
    /// </summary>
    public bool actionOnImpact;
    /// <summary>
    /// Index into the array loaded from Sprites/Characters/NewEnemies. The element at that index
    /// must be a Sprite for the casts in Start to succeed.
    /// </summary>
    public int spriteNr;
    public float animSpeed;
    /// <summary>
    /// Countdown to the next Attack trigger. Start sets it to 1, so the first attack comes one
    /// second after spawning.
    /// </summary>
    public float timeToShot;
    /// <summary>
    /// Countdown to the next timed Action. It is redrawn after every Action.
    /// </summary>
    public float timeToAction;
    public SpriteRenderer currentSprite;
    /// <summary>
    /// Sprite color captured in Start. The hit flash fades back to this color.
    /// </summary>
    public Color origCol;
    public bool hitIndicated;
    /// <summary>
    /// Rate of the hit fade. The flash lasts about 1 / colorSpeed seconds.
    /// </summary>
    public float colorSpeed;
    /// <summary>
    /// Lerp factor in the fade, where 0 is pure red and 1 is origCol.
    /// </summary>
    public float hitIndicationValue;
    public bool randomizeEnemy;
    public bool atkAnimOngoing;

    /// <summary>
    /// Start looks this object up by the name "Bullet" in the scene. Shoot edits it in place and
    /// then clones it, so it acts as a template shared by every enemy.
    /// </summary>
    public GameObject bullet;
    public Rigidbody2D rb;
    public GameController gc;

    public Sprite idleSprite, atkSprite;
    private Object[] sprites;

    public GameObject boxParticle;

    public Player player;
    private Animator _animator;
    /// <summary>
    /// Set on the first lethal hit so that further triggers in the same frame cannot count the kill
    /// again.
    /// </summary>
    private bool dead;

    public enum shootingTypes {
        directions,
        targeting,
        axisPenetrations,
        nonShooter,
        randomDirections
    };

    public enum directionsTypes {
        oneRandomAxis,
        oneMovementAxis,
        upAndDown,
        leftAndRight,
        twoShotBasedOnAxis,
        twoShotRandomAxis,
        fourAxis,
        X,
        eight,
        sixTeen
    };

    public enum movementTypes {
        randomBounces,
        randomStatic,
        randomAxis,
        axisFollowing,
        followingStatic,
        following,
        randomStaticSpeedStatic,
        wallBouncer,
        targetingBouncer
    };

    /// <summary>
    /// Ranges for the random direction picks in Action. They stay at -1..1 except during the single
    /// Action call made from a collision handler, which narrows them first.
    /// </summary>
    private float minX = -1;
    private float maxX = 1;
    private float minY = -1;
    private float maxY = 1;

    /// <summary>
    /// Sets up the enemy unless the room is already cleared. The order matters: player must be
    /// found before Action, which reads it for the axisFollowing, followingStatic and
    /// targetingBouncer types. RandomizeEnemy must also run before SetEnemy so the preset matches
    /// the chosen sType.
    /// </summary>
    void Start()
    {
        // In a cleared room the object is deactivated and none of the setup below runs; an
        // inactive object also receives no Update or FixedUpdate.
        if(GameController.Instance.roomCleared)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Restores the full -1..1 range, matching the field initializers, before the first
            // Action draws from it.
            minX = -1;
            maxX = 1;
            minY = -1;
            maxY = 1;
            
            _animator = GetComponentInChildren<Animator>();
            // Update pauses the animator during a hit flash and restores this same animSpeed
            // afterwards.
            _animator.speed = animSpeed;

            player = FindObjectOfType<Player>();

            sprites = Resources.LoadAll("Sprites/Characters/NewEnemies");
            // The idle and attack sprites both come from the same index, so they are the same
            // sprite.
            idleSprite = (Sprite)sprites[spriteNr];
            atkSprite = (Sprite)sprites[spriteNr];

            boxParticle = Resources.Load<GameObject>("Prefabs/Particles/BoxParticle");

            // GameObject.Find returns an active object with this name. Every enemy that runs Start
            // gets whichever one it finds, and Shoot edits that object.
            bullet = GameObject.Find("Bullet");
            stunned = false;
            rb = GetComponent<Rigidbody2D>();
            gc = FindObjectOfType<GameController>();
            if(randomizeEnemy)
                RandomizeEnemy();
            SetEnemy();
            // Applies after SetEnemy, so a shooter's first Attack trigger always comes after one
            // second, whatever its fire rate.
            timeToShot = 1;
            // Action ends with its own call to RandomizeTimeToNextAction, so the value drawn here
            // is replaced straight away.
            RandomizeTimeToNextAction();
            // Runs one Action now so that Move has a direction from the first physics step instead
            // of the zero default.
            Action();

            currentSprite = GetComponentInChildren<SpriteRenderer>();
            // Captured after the setup above, so the fade in Update returns to the color the
            // sprite has at spawn time.
            origCol = currentSprite.color;
            currentSprite.sprite = idleSprite;


        }
    }

    /// <summary>
    /// Runs the shot timer, the action timer and the hit-flash fade once per frame.
    /// </summary>
    void Update () {

        // shooting
        if(sType != shootingTypes.nonShooter)
        {
            // For nonShooter, timeToShot stays at the 1 set in Start and never reaches zero, so no
            // Attack trigger is ever set.
            timeToShot -= Time.deltaTime;
        }
        if(mType != movementTypes.wallBouncer)
        {
            // For wallBouncer the action timer never runs down. New directions then come only from
            // Start, collisions and actionOnImpact hits.
            timeToAction -= Time.deltaTime;
        }
        // This only redraws the wait and sets the animator's Attack trigger. No bullets are
        // spawned here; that happens only when Shoot is called.
        if (timeToShot <= 0)
            {
                RandomizeTimeToNextShot();
                _animator.SetTrigger("Attack");
            }
        if (timeToAction <= 0) {
            // Action already redraws timeToAction at its end, so the draw on the next line
            // replaces that one. The net effect is a single fresh wait after every timed Action.
            Action();
            RandomizeTimeToNextAction();
        }
        // An exact match with Color.red starts a flash and pauses the animator. On this same frame
        // the lerp below moves the color off pure red (unless origCol is red), so each red write
        // starts only one flash.
        if (currentSprite.color == Color.red) {
            hitIndicationValue = 0;
            hitIndicated = true;
            _animator.speed = 0;
        }

        if(hitIndicated) {
            // Example: with colorSpeed 4, the value passes 1 after about 0.25 s. At that point the
            // color is clamped to origCol and the animator resumes. With colorSpeed 0 the sprite
            // stays red and the animator stays paused.
            hitIndicationValue += Time.deltaTime * colorSpeed;
            if(hitIndicationValue > 1) {
                hitIndicated = false;
                _animator.speed = animSpeed;
                hitIndicationValue = 1;
            }
            currentSprite.color = Color.Lerp(Color.red, origCol, hitIndicationValue);
        }
	}

    /// <summary>
    /// Movement runs at the physics rate, so the speed values used in Move are amounts per physics
    /// step.
    /// </summary>
    private void FixedUpdate()
    {
        if(!stunned)
        {
            Move();
        }
    }

    /// <summary>
    /// Applies targetDir * speed with MovePosition for the direction-based types. randomBounces and
    /// targetingBouncer have no case here; they move only by the forces Action adds to the
    /// Rigidbody2D.
    /// </summary>
    public void Move()
    {
        switch (mType)
        {
            case movementTypes.axisFollowing:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
            case movementTypes.following:
                // following re-aims at the player on every physics step, unlike followingStatic,
                // which keeps the direction set by the last Action.
                targetDir = (player.transform.position - transform.position).normalized;
                // The speed factor is 1 + (50 - distance) / 50. At distance 0 it is 2, at 25 it is
                // 1.5, at 50 it is 1 and at 75 it is 0.5. Past 100 the factor turns negative and
                // the step points away from the player.
                rb.MovePosition(transform.position + targetDir * speed * (1 + (50 - Vector3.Distance(transform.position, player.transform.position)) / 50));
                break;
            case movementTypes.followingStatic:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
            case movementTypes.randomAxis:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
            // targetDir from randomStatic is not normalized, so the step length here ranges from
            // near 0 up to about 1.41 times speed for corner picks.
            case movementTypes.randomStatic:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
            case movementTypes.randomStaticSpeedStatic:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
            case movementTypes.wallBouncer:
                rb.MovePosition(transform.position + targetDir * speed);
                break;
        }
        
    }

    /// <summary>
    /// The integer overload of Random.Range excludes the upper bound, so it returns only 0 or 1,
    /// and only directions or targeting is chosen. Only sType changes; dType and mType keep their
    /// inspector values.
    /// </summary>
    private void RandomizeEnemy()
    {
        switch (Random.Range(0, 2)) {
            case 0:
                sType = shootingTypes.directions;
            break;
            case 1:
                sType = shootingTypes.targeting;
                break;
            case 2:
                sType = shootingTypes.axisPenetrations;
                break;
        }
    }

    private void RandomizeTimeToNextShot()
    {
        // Called each time the Attack trigger fires, so every wait is drawn fresh from the min/max
        // fire-rate range.
        timeToShot = Random.Range(minFireRate, maxFireRate);
    }

    private void RandomizeTimeToNextAction()
    {
        // Called at the end of Action and again by Update after a timed Action.
        timeToAction = Random.Range(minActionTime, maxActionTime);
    }



    /// <summary>
    /// Overwrites the shooting stats with a preset for sType unless manualSettings is set. Types
    /// with no case here, nonShooter and randomDirections, keep their inspector values.
    /// </summary>
    private void SetEnemy()
    {
        if (!manualSettings)
        {
            switch (sType)
            {
                case shootingTypes.directions:
                    dmg = 5;
                    minFireRate = 0.2f;
                    maxFireRate = .6f;
                    bulletSize = 1;
                    bulletSpeed = 600;
                    break;

                case shootingTypes.targeting:
                    dmg = 5;
                    minFireRate = 3;
                    maxFireRate = 5;
                    bulletSize = 1;
                    bulletSpeed = 2;
                    break;

                case shootingTypes.axisPenetrations:
                    dmg = 5;
                    minFireRate = 4;
                    maxFireRate = 6;
                    bulletSize = 2;
                    bulletSpeed = 2;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets a new targetDir, or adds a force, according to mType, using the current min/max bounds
    /// for the random picks. When stunned it returns before redrawing the timer; Update still
    /// redraws it after a timed call.
    /// </summary>
    public void Action()
    {
        if (stunned) return;
        switch (mType)
        {
            case movementTypes.axisFollowing:
                // Picks whichever axis has the larger gap to the player. Example: dx = 3 and dy =
                // -5 gives |3| < |5|, so the y axis wins and dy < 0 gives down. Equal gaps go to
                // the x axis.
                if (Mathf.Abs(player.transform.position.x - transform.position.x) < Mathf.Abs(player.transform.position.y - transform.position.y))
                {
                    if (player.transform.position.y > transform.position.y)
                        targetDir = Vector3.up;
                    else
                        targetDir = Vector3.down;
                }
                else
                {
                    if (player.transform.position.x > transform.position.x)
                        targetDir = Vector3.right;
                    else
                        targetDir = Vector3.left;
                }
                break;
            case movementTypes.followingStatic:
                // Takes a snapshot of the direction to the player. Move keeps using it until the
                // next Action.
                targetDir = (player.transform.position - transform.position).normalized;
                break;
            case movementTypes.randomAxis:
                // The integer range 1..5 yields 1 to 4, one case for each axis direction.
                switch(Random.Range(1, 5))
                {
                    case 1:
                        targetDir = Vector3.up;
                        break;
                    case 2:
                        targetDir = Vector3.down;
                        break;
                    case 3:
                        targetDir = Vector3.left;
                        break;
                    case 4:
                        targetDir = Vector3.right;
                        break;
                }
                // A bound is 0 only while a collision handler has narrowed it, and then the random
                // axis is overridden toward the allowed side. Example: a contact normal of (0, 1)
                // sets minY to 0, so the direction becomes up. The x bounds are checked before the
                // y bounds, so a corner contact picks a horizontal direction.
                if (minX == 0)
                {
                    targetDir = Vector3.right;
                }else if(maxX == 0)
                {
                    targetDir = Vector3.left;
                }else if(minY == 0)
                {
                    targetDir = Vector3.up;
                }else if(maxY == 0)
                {
                    targetDir = Vector3.down;
                }
                break;
            case movementTypes.randomBounces:
                // Adds a force along a random vector within the bounds, scaled by a random amount
                // from the bounce range. The vector is not normalized, so the push also varies
                // with its length, up to about 1.41 times.
                GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY)) * Random.Range(minBounceForce, maxBounceForce));
                break;
            case movementTypes.targetingBouncer:
                // Adds a force toward the player, with a random amount from the bounce range.
                GetComponent<Rigidbody2D>().AddForce((player.transform.position - transform.position).normalized * Random.Range(minBounceForce, maxBounceForce));
                break;
            case movementTypes.randomStatic:
                // Not normalized, so both the direction and the step length vary between picks.
                targetDir = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
                break;
            case movementTypes.randomStaticSpeedStatic:
                targetDir = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
                // Normalizing makes every Move step exactly speed long; only the heading is
                // random.
                targetDir = Vector3.Normalize(targetDir);
                break;
            case movementTypes.wallBouncer:
                targetDir = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
                targetDir = Vector3.Normalize(targetDir);
                break;

        }
        // Ends every non-stunned Action by drawing a new wait before the next timed call.
        RandomizeTimeToNextAction();
    }

    /// <summary>
    /// Sets damage, range, red color, scale and the Enemy tag on the shared template, then clones
    /// it with Instantiate, so each clone inherits those values. Bullets spawn 0.8 units from the
    /// enemy's center along their direction, except in fourAxis, and get a single AddForce.
    /// </summary>
    public void Shoot()
    {
        bullet.GetComponent<Bullet>().dmg = dmg;
        bullet.GetComponent<Bullet>().range = range;
        bullet.GetComponent<SpriteRenderer>().material.SetColor("_Color", Color.red);

        bullet.transform.localScale = new Vector3(bulletSize, bulletSize, bulletSize);
        // Clones carry the Enemy tag. OnTriggerEnter2D reacts only to the Player tag, so an
        // enemy's own bullets do not damage it.
        bullet.tag = "Enemy";

        switch (sType)
        {
            case shootingTypes.directions:
                switch (dType)
                {
                    case directionsTypes.oneRandomAxis:
                        // Picks 0 to 3: up, down, left or right.
                        int axis = Random.Range(0, 4);
                        if (axis == 0)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                            // Throughout the directions patterns, upward shots use bulletSpeed
                            // alone while down, left and right use 1.5 times bulletSpeed. The
                            // eight pattern uses 1.5 times for up as well.
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                        }
                        else if (axis == 1)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        }
                        else if (axis == 2)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        }
                        else
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                        }
                        break;
                    case directionsTypes.oneMovementAxis:
                        // Vector3 == compares approximately. Any targetDir that is not one of the
                        // four axis vectors, such as a diagonal from randomStatic or
                        // followingStatic, falls through to the last branch and fires to the
                        // right.
                        if (targetDir == Vector3.up)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                        }
                        else if (targetDir == Vector3.down)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        }
                        else if (targetDir == Vector3.left)
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        }
                        else
                        {
                            GameObject bullet1 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet1.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                        }
                        break;
                    case directionsTypes.leftAndRight:
                        GameObject bullet2 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                        bullet2.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                        bullet2 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                        bullet2.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        break;
                    case directionsTypes.upAndDown:
                        GameObject bullet3 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        bullet3.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                        bullet3 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet3.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        break;
                    case directionsTypes.twoShotBasedOnAxis:
                        // Fires along the vertical axis when movement is vertical, and along the
                        // horizontal axis for any other targetDir.
                        if (targetDir == Vector3.up || targetDir == Vector3.down)
                        {
                            GameObject bullet4 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                            bullet4 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        }
                        else
                        {
                            GameObject bullet4 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                            bullet4 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        }
                        break;
                    case directionsTypes.twoShotRandomAxis:
                        // A 50/50 choice between the vertical and the horizontal pair.
                        if (Random.Range(0, 2) == 1)
                        {
                            GameObject bullet4 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                            bullet4 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        }
                        else
                        {
                            GameObject bullet4 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                            bullet4 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                            bullet4.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        }
                        break;
                    case directionsTypes.fourAxis:
                        // These four spawn at the enemy's center with no offset.
                        GameObject bullet5 = Instantiate(bullet, transform.position, Quaternion.identity);
                        bullet5.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed);
                        bullet5 = Instantiate(bullet, transform.position, Quaternion.identity);
                        bullet5.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                        bullet5 = Instantiate(bullet, transform.position, Quaternion.identity);
                        bullet5.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        bullet5 = Instantiate(bullet, transform.position, Quaternion.identity);
                        bullet5.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        break;
                    case directionsTypes.X:
                        GameObject bullet6 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        // Diagonal vectors like (1, 1) are not normalized, so each diagonal shot
                        // gets a force of about 1.41 times bulletSpeed.
                        bullet6.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 1) * bulletSpeed);
                        bullet6 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet6.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, -1) * bulletSpeed);
                        bullet6 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet6.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, -1) * bulletSpeed);
                        bullet6 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        bullet6.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 1) * bulletSpeed);
                        break;
                    case directionsTypes.eight:
                        GameObject bullet7 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * bulletSpeed * 1.5f);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 1) * bulletSpeed);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0) * bulletSpeed * 1.5f);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x + .8f, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, -1) * bulletSpeed);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * bulletSpeed * 1.5f);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y - .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, -1) * bulletSpeed);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 0) * bulletSpeed * 1.5f);
                        bullet7 = Instantiate(bullet, new Vector3(transform.position.x - .8f, transform.position.y + .8f, transform.position.z), Quaternion.identity);
                        bullet7.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 1) * bulletSpeed);
                        break;
                }
                break;
            case shootingTypes.targeting:
                // Aims at the player's current position and spreads bulletAmount shots around that
                // line with rotations about Vector3.back.
                if (bulletAmount == 1)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                }
                else if (bulletAmount == 2)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    // Two shots at -5 and +5 degrees, 10 degrees apart, with neither on the exact
                    // line to the player.
                    direction = Quaternion.AngleAxis(5f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(5f * 1, Vector3.back) * twoBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                }
                else if (bulletAmount == 3)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    // threeBulletTemp is never rotated, so the three shots are -10, 0 and +10
                    // degrees.
                    Vector3 threeBulletTemp = direction;
                    direction = Quaternion.AngleAxis(10f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(10f * 1, Vector3.back) * twoBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + threeBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(threeBulletTemp * bulletSpeed);
                }
                else if (bulletAmount == 4)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    Vector3 threeBulletTemp = direction;
                    Vector3 fourBulletTemp = direction;
                    // Four shots at -5, +5, +15 and -15 degrees, with none aimed straight.
                    direction = Quaternion.AngleAxis(5f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(5f * 1, Vector3.back) * twoBulletTemp;
                    threeBulletTemp = Quaternion.AngleAxis(15f * 1, Vector3.back) * threeBulletTemp;
                    fourBulletTemp = Quaternion.AngleAxis(15f * -1, Vector3.back) * fourBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + threeBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(threeBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fourBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fourBulletTemp * bulletSpeed);
                }
                else if (bulletAmount == 5)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    Vector3 threeBulletTemp = direction;
                    Vector3 fourBulletTemp = direction;
                    Vector3 fiveBulletTemp = direction;
                    // Five shots at -10, +10, +20, -20 and 0 degrees; fiveBulletTemp stays
                    // unrotated.
                    direction = Quaternion.AngleAxis(10f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(10f * 1, Vector3.back) * twoBulletTemp;
                    threeBulletTemp = Quaternion.AngleAxis(20f * 1, Vector3.back) * threeBulletTemp;
                    fourBulletTemp = Quaternion.AngleAxis(20f * -1, Vector3.back) * fourBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + threeBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(threeBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fourBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fourBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fiveBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fiveBulletTemp * bulletSpeed);
                }
                else if (bulletAmount == 6)
                {
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    Vector3 threeBulletTemp = direction;
                    Vector3 fourBulletTemp = direction;
                    Vector3 fiveBulletTemp = direction;
                    Vector3 sixBulletTemp = direction;
                    // Six shots at -5, +5, +15, -15, +25 and -25 degrees.
                    direction = Quaternion.AngleAxis(5f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(5f * 1, Vector3.back) * twoBulletTemp;
                    threeBulletTemp = Quaternion.AngleAxis(15f * 1, Vector3.back) * threeBulletTemp;
                    fourBulletTemp = Quaternion.AngleAxis(15f * -1, Vector3.back) * fourBulletTemp;
                    fiveBulletTemp = Quaternion.AngleAxis(25f * 1, Vector3.back) * fiveBulletTemp;
                    sixBulletTemp = Quaternion.AngleAxis(25f * -1, Vector3.back) * sixBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + threeBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(threeBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fourBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fourBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fiveBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fiveBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + sixBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(sixBulletTemp * bulletSpeed);
                }
                else
                {
                    // Every other bulletAmount, including 0, negative values and anything above 6,
                    // fires seven shots: 0 and ±10, ±20 and ±30 degrees.
                    Vector3 direction = (player.transform.position - transform.position).normalized;
                    Vector3 twoBulletTemp = direction;
                    Vector3 threeBulletTemp = direction;
                    Vector3 fourBulletTemp = direction;
                    Vector3 fiveBulletTemp = direction;
                    Vector3 sixBulletTemp = direction;
                    Vector3 sevenBulletTemp = direction;
                    direction = Quaternion.AngleAxis(10f * -1, Vector3.back) * direction;
                    twoBulletTemp = Quaternion.AngleAxis(10f * 1, Vector3.back) * twoBulletTemp;
                    threeBulletTemp = Quaternion.AngleAxis(20f * 1, Vector3.back) * threeBulletTemp;
                    fourBulletTemp = Quaternion.AngleAxis(20f * -1, Vector3.back) * fourBulletTemp;
                    fiveBulletTemp = Quaternion.AngleAxis(30f * 1, Vector3.back) * fiveBulletTemp;
                    sixBulletTemp = Quaternion.AngleAxis(30f * -1, Vector3.back) * sixBulletTemp;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + twoBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(twoBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + threeBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(threeBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fourBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fourBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + fiveBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(fiveBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + sixBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(sixBulletTemp * bulletSpeed);
                    bullet8 = Instantiate(bullet, transform.position + sevenBulletTemp * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(sevenBulletTemp * bulletSpeed);
                }
                break;
            case shootingTypes.randomDirections:
                // One random direction per bullet; zero or negative bulletAmount spawns none.
                for (int i = 0; i < bulletAmount; i++)
                {
                    // Draws a point in the square from -1 to 1 on each axis and normalizes it into
                    // a direction.
                    Vector3 direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
                    GameObject bullet8 = Instantiate(bullet, transform.position + direction * .8f, Quaternion.identity);
                    bullet8.GetComponent<Rigidbody2D>().AddForce(direction * bulletSpeed);
                }
                break;
        }
    }

    /// <summary>
    /// Treats any trigger tagged Player as a hit from the player. That object must carry Bullet and
    /// Rigidbody2D components, since its damage and velocity are read from them.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            hp -= other.gameObject.GetComponent<Bullet>().dmg;
            // Knocks the enemy along the bullet's direction of travel, scaled by the knockBack
            // value in PlayerState.
            rb.AddForce(other.GetComponent<Rigidbody2D>().velocity.normalized * PlayerState.Instance.localPlayerData.knockBack);
            if (hp <= 0 && !dead)
            {
                // Destroy takes effect at the end of the frame, so a second trigger in the same
                // frame still reaches this method; dead lets only the first count the kill.
                dead = true;
                // Runs once per enemy because of the dead flag. It bumps the GameController's
                // enemyCount, refreshes the GUI text and spawns the box particle at the enemy's
                // position.
                gc.enemyCount++;
                GameGUI.Instance.SetMagText();
                Instantiate(boxParticle, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            // Also runs on the killing hit, since Destroy only takes effect at the end of the
            // frame.
            if (actionOnImpact) Action();
        }
    }

    /// <summary>
    /// On contact with anything not tagged Player, and for any type but randomBounces, limits each
    /// axis to the side the first contact normal points toward. Example: normal (-1, 0) gives x in
    /// [-1, 0] with y unchanged, so randomAxis picks left and randomStatic picks a negative x.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D other)
    {
        if (mType != movementTypes.randomBounces && other.gameObject.tag != "Player")
        {
            if (other.contacts[0].normal.x < 0f)
            {
                minX = -1f; maxX = 0f;
            }else if (other.contacts[0].normal.x > 0f)
            {
                minX = 0f; maxX = 1f;
            }
            else
            {
                minX = -1f; maxX = 1f;
            }
            if (other.contacts[0].normal.y < 0f)
            {
                minY = -1f; maxY = 0f;
            }else if (other.contacts[0].normal.y > 0f)
            {
                minY = 0f; maxY = 1f;
            }
            else
            {
                minY = -1f; maxY = 1f;
            }
            // Action runs while the bounds are narrowed. Restoring them right after keeps later
            // timed Actions drawing from the full -1..1 range.
            Action();
            minX = -1;
            maxX = 1;
            minY = -1;
            maxY = 1;
        }
    }

    /// <summary>
    /// Repeats the Enter logic on every physics step that the contact lasts. Each call runs Action
    /// again: bouncer types get another force on each step, and the action timer is redrawn each
    /// time, so timed Actions wait until the contact ends.
    /// </summary>
    public void OnCollisionStay2D(Collision2D other)
    {
        if(mType != movementTypes.randomBounces && other.gameObject.tag != "Player")
        {
            if (other.contacts[0].normal.x < 0f)
            {
                minX = -1f; maxX = 0f;
            }
            else if (other.contacts[0].normal.x > 0f)
            {
                minX = 0f; maxX = 1f;
            }
            else
            {
                minX = -1f; maxX = 1f;
            }
            if (other.contacts[0].normal.y < 0f)
            {
                minY = -1f; maxY = 0f;
            }
            else if (other.contacts[0].normal.y > 0f)
            {
                minY = 0f; maxY = 1f;
            }
            else
            {
                minY = -1f; maxY = 1f;
            }
            Action();
            minX = -1;
            maxX = 1;
            minY = -1;
            maxY = 1;
        }
    }

    /// <summary>
    /// Coroutine that yields one frame at a time until the given Animation stops playing. Because
    /// of the do-while, it always waits at least one frame, even if nothing is playing.
    /// </summary>
    IEnumerator WaitForAnimation(Animation animation) {
        do {
            yield return null;
        } while (animation.isPlaying);
    }
}
