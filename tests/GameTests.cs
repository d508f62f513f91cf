using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;

public class GameTests : Scene
{
    [Fact]
    public void AudioManagerPlaysItsClipsAndStaysSingle()
    {
        Run(1f / 60f);
        Assert.Equal(20, Sound.mAudioSources.Count);
        Assert.Equal("5", Sound.mAudioSources[5].clip.name);
        Sound.PlaySFX(5);
        Assert.Equal(1, Played(5));

        // A second AudioManager has to remove its own object within a frame, leaving the first as
        // the single instance.
        GameObject second = Make("AudioManager", 0f);
        second.AddComponent<AudioManager>();
        Run(1f / 60f);
        Assert.True(second == null);
        Assert.Same(Sound, AudioManager.mAudioManager_Instance);
    }

    /// <summary>
    /// Columns: fired by the player, sword, target tag, damage taken from 100, whether the shot is
    /// removed, the one sound of 7 and 12 that plays (-1 for none) and the effect copied at the
    /// target (null for none).
    /// </summary>
    [Theory]
    [InlineData(true, false, "Enemy", 20, true, 7, "DmgFX")]
    [InlineData(true, true, "Enemy", 20, true, 7, "DmgFX")]
    [InlineData(false, false, "Player", 20, true, 7, "DmgFX")]
    [InlineData(false, true, "Enemy", 30, false, 12, "DmgFX")]
    [InlineData(false, true, "Cacti", 50, false, 12, "CactiFX")]
    [InlineData(true, false, "Cacti", 20, true, 7, "CactiFX")]
    [InlineData(true, false, "Dispenser", 10, true, -1, "DmgFX")]
    [InlineData(false, true, "Dispenser", 20, true, -1, "DmgFX")]
    [InlineData(true, false, "Player", 0, true, -1, null)]
    public void BulletHitDependsOnKindAndTarget(bool playerBullet, bool sword, string tag, int damage, bool gone, int clip, string fx)
    {
        GameObject target = Make("Target", 2f, tag: tag, radius: 0.5f);
        Component health = tag == "Player" ? target.AddComponent<HealthManager>()
            : tag == "Dispenser" ? target.AddComponent<DispenserHealth>() : target.AddComponent<EnemyHealth>();
        // The shot starts at x = 0 moving 10 units a second; 0.2 s carries it to x = 2, the
        // target's centre, so contact has begun by then.
        GameObject shot = UnityEngine.Object.Instantiate(BulletPrefab(playerBullet, sword), new Vector3(0f, 0f, 0f), Quaternion.identity);
        shot.GetComponent<Rigidbody2D>().velocity = new Vector2(10f, 0f);
        Run(0.2f);

        // Health is read by reflection because the target holds one of three different health
        // types.
        Assert.Equal(100 - damage, health.GetType().GetField("Health").GetValue(health));
        Assert.Equal(gone, shot == null);
        Assert.Equal(clip < 0 ? 0 : 1, Played(7) + Played(12));
        if (clip >= 0)
            Assert.Equal(1, Played(clip));
        Assert.Equal(fx == null ? 0 : 1, Copies("DmgFX").Count + Copies("CactiFX").Count);
        if (fx != null)
            Assert.Equal(2f, Copies(fx)[0].transform.position.x);
    }

    [Fact]
    public void ClipIsRemovedOnlyByDeathPit()
    {
        GameObject clip = Make("Clip", 0f, radius: 0.2f);
        clip.AddComponent<ClipHealth>();
        clip.AddComponent<Rigidbody2D>().velocity = new Vector2(10f, 0f);
        Make("Rock", 2f, tag: "Cacti", radius: 0.5f);
        // Moving at 10, the clip (radius 0.2) touches the Cacti rock once past x = 1.3 and ends at
        // x = 3, still standing; in the next 0.3 s it passes the pit at x = 5 and is removed.
        Run(0.3f);
        Assert.False(clip == null);
        Make("Pit", 5f, tag: "DeathPit", radius: 0.5f);
        Run(0.3f);
        Assert.True(clip == null);
    }

    [Fact]
    public void EnemyHealthTakesCactiAndDiesInPit()
    {
        GameObject enemy = Make("Enemy", 0f, tag: "Enemy", radius: 0.5f);
        EnemyHealth health = enemy.AddComponent<EnemyHealth>();
        health.CactiFX = Prefab("CactiFX");
        enemy.AddComponent<Rigidbody2D>().velocity = new Vector2(10f, 0f);
        GameObject cactus = Make("Cactus", 2f, tag: "Cacti", radius: 0.5f);
        EnemyHealth cactusHealth = cactus.AddComponent<EnemyHealth>();
        cactusHealth.isCacti = true;
        Run(0.3f);
        // The enemy meets the cactus once past x = 1 and loses 10 health; the effect is placed at
        // the cactus, x = 2.
        Assert.Equal(90, health.Health);
        Assert.Equal(2f, Copies("CactiFX")[0].transform.position.x);
        Assert.Equal(1, Played(4));
        Assert.Equal(1, Played(7));

        Make("Pit", 5f, tag: "DeathPit", radius: 0.5f);
        Run(0.3f);
        Assert.True(enemy == null);
        Assert.Equal(1, Played(0));

        // A cactus below zero health breaks with sound 19, while sound 0, which the pit death
        // played, stays at one.
        cactusHealth.Health = -5;
        Run(1f / 60f);
        Assert.True(cactus == null);
        Assert.Equal(1, Played(19));
        Assert.Equal(1, Played(0));
    }

    [Fact]
    public void DispenserBreaksAtZero()
    {
        GameObject dispenser = Make("Dispenser", 0f);
        DispenserHealth health = dispenser.AddComponent<DispenserHealth>();
        Run(0.1f);
        health.Health = 0;
        Run(1f / 60f);
        Assert.True(dispenser == null);
        Assert.Equal(1, Played(19));
    }

    [Fact]
    public void DispenserShootsArrowsLeftOnceThePlayerIsNear()
    {
        GameObject player = Make("Player", 0f, 100f, "Player", "Player", 0.5f);
        GameObject body = Make("Dispenser", 10f);
        Dispenser dispenser = body.AddComponent<Dispenser>();
        dispenser.GODispenser = Child(body, "Muzzle", -1f, 0f).gameObject;
        dispenser.detectPoint = body.transform;
        dispenser.playerLayer = LayerMask.GetMask("Player");
        dispenser.ArrowPrefab = Prefab("Arrow", 0.1f);
        Run(1f);
        Assert.Empty(Copies("Arrow"));

        // Moved from y = 100 to (0, 10), the player comes within reach; the arrow appears at the
        // muzzle child's x = 9 and then travels left.
        player.transform.position = new Vector3(0f, 10f, 0f);
        Run(1f / 60f);
        GameObject arrow = Assert.Single(Copies("Arrow"));
        Assert.Equal(9f, arrow.transform.position.x);
        Run(0.5f);
        Assert.True(arrow.transform.position.x < 0f);
        Run(0.8f);
        Assert.False(arrow == null);
        Run(0.2f);
        Assert.True(arrow == null);
        Run(3.4f);
        Assert.Single(Copies("Arrow"));
        // Copies grows to two between 4.9 s and 5.1 s after the first arrow, and sound 17 has then
        // played twice.
        Run(0.2f);
        Assert.Equal(2, Copies("Arrow").Count);
        Assert.Equal(2, Played(17));
    }

    [Fact]
    public void DetectEnemyOpensBlocksOnceNoEnemyIsNear()
    {
        GameObject enemy = Make("Enemy", 30f, layer: "Enemy", radius: 0.5f);
        DetectEnemy detect = Detect(0f, 5f);
        Run(2f);
        Assert.False(detect.lastBlock1.activeSelf || detect.lastBlock2.activeSelf);

        // With no delay the enemy is removed at the start of the next frame; the blocks stay
        // closed five frames later and are open by eleven.
        UnityEngine.Object.Destroy(enemy);
        Run(5f / 60f);
        Assert.False(detect.lastBlock1.activeSelf);
        Run(6f / 60f);
        Assert.True(detect.lastBlock1.activeSelf && detect.lastBlock2.activeSelf);
    }

    [Fact]
    public void EnemyPatrolsSpotsShootsAndReturns() => EnemyPath<EnemyBehaviour>(1);

    [Fact]
    public void ElitePatrolsSpotsShootsAndReturns() => EnemyPath<EliteBehaviour>(6);

    void EnemyPath<T>(int shotClip) where T : MonoBehaviour, new()
    {
        T enemy = Enemy<T>("Enemy", 0f, 0f, "Patrol", BulletPrefab(false, false));
        float speed = (float)typeof(T).GetField("MaxMoveSpeed").GetValue(enemy);
        float cooldown = (float)typeof(T).GetField("CooldownTimer").GetValue(enemy);
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        Make("Wall", 3f, layer: "Wall", radius: 0.5f);
        T idle = Enemy<T>("Idle", 0f, 50f, "Shoot", BulletPrefab(false, false));
        // A raised shoot point stays raised facing left, so the player standing a little higher is seen.
        enemy.transform.Find("ShootPOS").localPosition = new Vector3(0.7f, 0.2f, 0f);

        Run(1f / 60f);
        Assert.Equal(speed, body.velocity.x);
        // Within 1 s the enemy has turned left, with its sprite flipped, while still short of x =
        // 1.5, before the wall at x = 3.
        Run(1f);
        Assert.Equal(-speed, body.velocity.x);
        Assert.True(enemy.GetComponent<SpriteRenderer>().flipX);
        Assert.True(enemy.transform.position.x < 1.5f);

        GameObject player = Make("Player", enemy.transform.position.x - 3f, 0.5f, "Player", "Player", 0.5f);
        HealthManager health = player.AddComponent<HealthManager>();
        // With the player 3 units ahead in its new facing, within 0.2 s the enemy stops and fires
        // once, and that one bullet takes 20 health.
        Run(0.2f);
        Assert.Equal(0f, body.velocity.x);
        Assert.Equal(1, Played(shotClip));
        Assert.Equal(80, health.Health);
        Assert.True(enemy.GetComponent<Animator>().GetBool(typeof(T) == typeof(EliteBehaviour) ? "EliteLeft" : "EnemyLeft"));

        UnityEngine.Object.Destroy(player);
        // With the player removed, the enemy stays still until its cooldown runs out and then
        // patrols left again.
        Run(cooldown - 0.1f);
        Assert.Equal(0f, body.velocity.x);
        Run(0.2f);
        Assert.Equal(-speed, body.velocity.x);
        // Facing left, the probes keep their authored heights: the lower one finds a low wall.
        Make("Low wall", enemy.transform.position.x - 2f, -0.8f, layer: "Wall", radius: 0.6f);
        Run(0.5f);
        Assert.Equal(speed, body.velocity.x);

        // An enemy started in the Shoot state, with no player in sight, falls back to Idle and
        // stays at x = 0.
        Assert.Equal("Idle", typeof(T).GetField("DefaultEnemyState").GetValue(idle).ToString());
        Assert.Equal(0f, idle.transform.position.x);
    }

    [Fact]
    public void PrologueTypesItsFiveLines()
    {
        Text[] texts = Prologue(0f, 0f);

        Run(1.5f);
        // After 1.5 s only the first line is partly typed, so the lines are written one after
        // another.
        Assert.InRange(texts[0].text.Length, 2, 20);
        Assert.Equal("", texts[1].text);
        Run(22.5f);
        // All five Texts share one position, and each line starts with one more newline than the
        // line before, which puts it on its own row.
        Assert.Equal("\nI, Zacron, a wandering shooter in the desert,", texts[0].text);
        Assert.Equal("\n\njust received information to say that there was a mystery treasure hidden in a desert temple.", texts[1].text);
        Assert.Equal("\n\n\nBut, people could not enter because there were many undead guarding there.", texts[2].text);
        Assert.Equal("\n\n\n\nI will go to the desert temple,", texts[3].text);
        Assert.Equal("\n\n\n\n\nkill all the monsters and get the treasure.", texts[4].text);
    }
}
