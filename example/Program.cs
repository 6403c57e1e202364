/*
 * Copies command-line settings onto live fields by reflection before Awake runs, then drives
 * ExampleScene and prints what changes. Names are looked up on Enemy first and on GameController
 * second. An unknown name or a missing '=' ends the run with exit code 2; every other path returns
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Plays one enemy as the engine would: arguments name=value set the enemy's inspector fields, or
// roomCleared the GameController's; then Start, three seconds of frames, a wall, and hits until death.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
ExampleScene scene = new ExampleScene();
Enemy enemy = scene.enemy;
foreach (string arg in args)
{
    // The count of 2 keeps any later '=' inside the value; an argument without '=' gives one
    // element and is rejected below.
    string[] pair = arg.Split('=', 2);
    object target = enemy;
    // Public instance fields only, matched case-sensitively, so a name on both classes always
    // resolves to Enemy.
    FieldInfo field = typeof(Enemy).GetField(pair[0], BindingFlags.Public | BindingFlags.Instance);
    if (field == null)
    {
        target = scene.gameController;
        field = typeof(GameController).GetField(pair[0], BindingFlags.Public | BindingFlags.Instance);
    }
    if (field == null || pair.Length < 2)
    {
        Console.Error.WriteLine($"no such setting: {arg}");
        return 2;
    }
    // Enum names are parsed case-sensitively. Other values go through Convert.ChangeType with the
    // invariant culture set above, so "0.05" reads the same on any machine.
    field.SetValue(target, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair[1]) : Convert.ChangeType(pair[1], field.FieldType));
}

scene.Begin();
// With roomCleared=true the enemy switches itself off during Begin, and SendMessage skips inactive
// objects, so nothing below would reach it.
if (!enemy.gameObject.activeSelf)
{
    Console.WriteLine("start: the room is cleared, the enemy switched itself off");
    return 0;
}
Console.WriteLine($"start: sType={enemy.sType} dType={enemy.dType} mType={enemy.mType} dmg={enemy.dmg} minFireRate={enemy.minFireRate} maxFireRate={enemy.maxFireRate} bulletSize={enemy.bulletSize} bulletSpeed={enemy.bulletSpeed} sprite={enemy.currentSprite.sprite.name} targetDir={enemy.targetDir}");

// 150 frames of 0.02 s make the three seconds.
const float dt = 0.02f;
int frame = 0;
void Step()
{
    List<GameObject> shot = scene.Frame(dt);
    frame++;
    if (shot != null)
        Console.WriteLine($"t={frame * dt:F2} shoot: {shot.Count} bullets" + string.Concat(shot.Select(b => $"; at {b.transform.position} velocity {b.GetComponent<Rigidbody2D>().velocity}")));
    // Every 50 frames, that is once per simulated second.
    if (frame % 50 == 0)
        Console.WriteLine($"t={frame * dt:F2} position {enemy.transform.position} targetDir {enemy.targetDir}");
}
while (frame < 150) Step();

Vector2 normal = new Vector2(-1, 0);
scene.Wall(normal);
Console.WriteLine($"wall: normal {normal} targetDir {enemy.targetDir}");

while (true)
{
    List<GameObject> made = scene.Hit("Player", 5, new Vector2(10, 0));
    // Death shows as Destroy having removed the enemy from Scene.objects; made[0] is the first
    // object the killing hit added.
    if (!Scene.objects.Contains(enemy.gameObject))
    {
        Console.WriteLine($"death: kills {scene.gui.magText.text}, {made[0].name} at {made[0].transform.position}");
        return 0;
    }
    // One frame lets the enemy's Update react to the red tint before the state is printed.
    Step();
    Console.WriteLine($"hit: hp {enemy.hp} velocity {enemy.rb.velocity} colour {enemy.currentSprite.color} animator speed {scene.animator.speed}");
    while (enemy.hitIndicated) Step();
    Console.WriteLine($"flash over: colour {enemy.currentSprite.color} animator speed {scene.animator.speed}");
}
