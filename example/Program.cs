// Does the host's part on the stand-in engine: builds the game's scene in code, as the Unity scene
// would hold it, and steps it at 60 frames a second for 30 s of game time.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Program
{
    static void Main()
    {
        // Each name becomes one AudioClip, in this order, and the AudioSource stub prints a clip's
        // name when it plays it, so these words are what the console log shows for each sound.
        string[] sounds = { "enemy dies", "enemy shot", "sfx 2", "sfx 3", "cactus prick", "sfx 5", "elite shot", "hit", "sfx 8",
            "sfx 9", "sfx 10", "sfx 11", "sword hit", "sfx 13", "sfx 14", "sfx 15", "sfx 16", "arrow", "sfx 18", "break" };
        Make("AudioManager", 0f, 50f).AddComponent<AudioManager>().audioClips = sounds.Select(s => new AudioClip(s)).ToArray();

        Text[] lines = Prologue(0f, 20f);

        // With no radius these effect prefabs get no collider and no Rigidbody2D, so their copies
        // never take part in collisions.
        GameObject dmgFX = Prefab("DmgFX"), cactiFX = Prefab("CactiFX");
        // A radius of 0.1 gives each shot prefab a collider and a Rigidbody2D; the engine skips
        // any pair of colliders where neither object has a Rigidbody2D.
        GameObject enemyBullet = Shot(Prefab("EnemyBullet", 0.1f), false, false, dmgFX, cactiFX);
        GameObject playerBullet = Shot(Prefab("PlayerBullet", 0.1f), true, false, dmgFX, cactiFX);

        // The player has a collider but no Rigidbody2D, so it only registers contact with objects
        // that carry one, such as shots.
        GameObject player = Make("Player", 0f, 0f, "Player", "Player", 0.5f);
        HealthManager playerHealth = player.AddComponent<HealthManager>();
        Make("Wall", -14f, 0f, layer: "Wall", radius: 0.5f);
        Make("Wall", 14f, 0f, layer: "Wall", radius: 0.5f);
        GameObject cactus = Make("Cactus", 10f, 0f, "Cacti", radius: 0.5f);
        cactus.AddComponent<EnemyHealth>().isCacti = true;

        GameObject enemy = Enemy<EnemyBehaviour>("Enemy", 6f, 0f, "Patrol", enemyBullet).gameObject;
        GameObject elite = Enemy<EliteBehaviour>("Elite", -6f, 0f, "Patrol", enemyBullet).gameObject;
        elite.GetComponent<SpriteRenderer>().flipX = true;
        enemy.GetComponent<EnemyHealth>().CactiFX = elite.GetComponent<EnemyHealth>().CactiFX = cactiFX;

        GameObject dispenser = Make("Dispenser", 8f, 4f, "Dispenser");
        dispenser.AddComponent<DispenserHealth>();
        Dispenser arrows = dispenser.AddComponent<Dispenser>();
        arrows.GODispenser = Child(dispenser, "GODispenser", -1f, 0f).gameObject;
        arrows.detectPoint = dispenser.transform;
        arrows.playerLayer = LayerMask.GetMask("Player");
        arrows.ArrowPrefab = Shot(Prefab("Arrow", 0.1f), false, false, dmgFX, cactiFX);

        // The two last blocks start closed, at x = -15 and x = 15.
        DetectEnemy detect = Detect(0f, 15f);

        string[] shown = new string[lines.Length];
        float[] typedAt = new float[lines.Length];
        bool[] printed = new bool[lines.Length];
        int health = playerHealth.Health;
        bool open = false;
        for (int frame = 1; frame <= 30 * 60; frame++)
        {
            // From 2 s on, the player fires at each enemy still standing, four times a second, from shoulder height.
            if (frame >= 120 && frame % 15 == 0)
                foreach (GameObject target in new[] { enemy, elite })
                    if (target != null)
                    {
                        // Sign is 1 toward the enemy at x = 6 and -1 toward the elite at x = -6;
                        // the spawn point (±0.7, 0.3) is 0.76 from the player's centre, beyond the
                        // 0.6 at which radii 0.5 and 0.1 touch.
                        float side = Math.Sign(target.transform.position.x - player.transform.position.x);
                        GameObject bullet = UnityEngine.Object.Instantiate(playerBullet, player.transform.position + new Vector3(0.7f * side, 0.3f, 0f), Quaternion.identity);
                        // The Rigidbody2D stub adds the impulse straight to velocity, so shots fly
                        // at 20 units a second and reach x = 6 in about 0.27 s.
                        bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (20f * side), ForceMode2D.Impulse);
                        // A shot that hits nothing is removed after 3 s, 60 units out.
                        UnityEngine.Object.Destroy(bullet, 3f);
                    }

            Engine.Step(1f / 60f);

            // A line counts as typed once it has not changed for a fifth of a second.
            for (int i = 0; i < lines.Length; i++)
                if (lines[i].text != shown[i])
                {
                    shown[i] = lines[i].text;
                    typedAt[i] = Time.time;
                }
                else if (shown[i] != "" && !printed[i] && Time.time - typedAt[i] > 0.2f)
                {
                    printed[i] = true;
                    // typedAt holds the time of the line's last change, so the log shows when the
                    // line finished typing, not when it was printed.
                    Console.WriteLine($"{typedAt[i],6:0.00}s  prologue: {shown[i].Trim()}");
                }
            if (playerHealth.Health != health)
            {
                health = playerHealth.Health;
                Console.WriteLine($"{Time.time,6:0.00}s  player hit, health {health}");
            }
            if (!open && detect.lastBlock1.activeSelf && detect.lastBlock2.activeSelf)
            {
                open = true;
                Console.WriteLine($"{Time.time,6:0.00}s  the last blocks open");
            }
        }

        Console.WriteLine($"Player health: {playerHealth.Health}");
        // These checks use the stub's equality, under which a removed object equals null.
        Console.WriteLine($"Left standing: enemy {enemy != null}, elite {elite != null}, cactus {cactus != null}, dispenser {dispenser != null}");
        Console.WriteLine($"Blocks open: {open}");
    }
}
