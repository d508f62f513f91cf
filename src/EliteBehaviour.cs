/*
 * Drives an enemy that walks between walls and stops to fire at the player. Each frame Update
 * casts a ray ahead to spot the player, lets ResetState count down a lost target, runs the branch
 * for the current state, and then writes CurrMoveSpeed to the body's horizontal velocity. Facing
 * lives only in the sprite's flipX, and every method that reads it also mirrors the probe and
 * muzzle offsets recorded in Start. Idle and Chase have no branch, so they keep applying the last
 * speed set, which starts at zero.
 */
using UnityEngine;

public class EliteBehaviour : MonoBehaviour
{
    public Animator animator;

    [Header("- Character State -")]
    private SpriteRenderer EnemySpriteRenderer;
    private Rigidbody2D rb;
    public enum EnemyState
    {
        Idle,
        Patrol,
        Chase,
        Shoot
    }
    private float CurrMoveSpeed;
    public EnemyState DefaultEnemyState;
    [SerializeField]private EnemyState currEnemyState;

    [Header("- Raycast Setting -")]
    public Transform raycastPOS;
    public Transform raycastPOS2;
    public Transform shootPOS;
    public Vector3 DefaultRaycastPOS;
    public Vector3 DefaultRaycastPOS2;
    public Vector3 DefaultShootPOS;
    public float H_RayRange = 0.5f;

    [Header("- Movement Setting -")]
    public float MaxMoveSpeed = 2f;

    [Header("- Attack Setting -")]
    public GameObject Enemy_BulletPrefab;
    public float BulletSpeed = 20f;
    public float ShootCooldown = 0.25f;
    /// <summary>
    /// This only advances while in Shoot and isn't reset when the enemy leaves that state, so a
    /// half-spent wait carries over to the next sighting.
    /// </summary>
    private float CurrShootCooldown;
    private bool isShoot;
    [SerializeField]private Transform PlayerTarget;
    public float SpottingRange = 15f;
    [SerializeField]private float CurrCooldownTimer;
    public float CooldownTimer = 1f;
    /// <summary>
    /// Set when the spotting ray misses while in Shoot; a new sighting or the end of the cooldown
    /// clears it.
    /// </summary>
    [SerializeField]private bool TargetLost;

    private void Patrolling()
    {
        Vector2 initialDirection;
        if(EnemySpriteRenderer.flipX)
        {
            initialDirection = Vector2.left;
            // Probes are mirrored by negating the x of their right-facing offsets so they lead on
            // the facing side.
            raycastPOS.localPosition = new Vector3(-DefaultRaycastPOS.x, DefaultRaycastPOS.y, DefaultRaycastPOS.z);
            raycastPOS2.localPosition = new Vector3(-DefaultRaycastPOS2.x, DefaultRaycastPOS2.y, DefaultRaycastPOS2.z);
            // Speed is set before the wall rays run, so a flip found below only turns the enemy on
            // the next frame.
            CurrMoveSpeed = -MaxMoveSpeed;
            animator.SetFloat("EliteSpeedL", MaxMoveSpeed);
            animator.SetFloat("EliteSpeedR", 0);
            animator.SetBool("EliteRight", false);
            animator.SetBool("EliteLeft", true);
        }
        else
        {
            initialDirection = Vector2.right;
            raycastPOS.localPosition = DefaultRaycastPOS;
            raycastPOS2.localPosition = DefaultRaycastPOS2;
            CurrMoveSpeed = MaxMoveSpeed;
            animator.SetFloat("EliteSpeedR", MaxMoveSpeed);
            animator.SetFloat("EliteSpeedL", 0);
            animator.SetBool("EliteRight", true);
            animator.SetBool("EliteLeft", false);
        }
        RaycastHit2D hitBox = Physics2D.Raycast(raycastPOS.position, initialDirection, H_RayRange, LayerMask.GetMask("Wall"));
        Debug.DrawRay(raycastPOS.position, initialDirection * H_RayRange, Color.green); 

        // Each probe that hits toggles facing once, so if both hit in the same frame the two
        // toggles cancel and the enemy keeps its direction.
        if(hitBox == true)
        {
            Debug.DrawRay(transform.position, initialDirection * H_RayRange, Color.red);
            EnemySpriteRenderer.flipX = !EnemySpriteRenderer.flipX;
        }

        RaycastHit2D hitBox2 = Physics2D.Raycast(raycastPOS2.position, initialDirection, H_RayRange, LayerMask.GetMask("Wall"));
        Debug.DrawRay(raycastPOS2.position, initialDirection * H_RayRange, Color.green); 

        if(hitBox2 == true)
        {
            Debug.DrawRay(transform.position, initialDirection * H_RayRange, Color.red);
            EnemySpriteRenderer.flipX = !EnemySpriteRenderer.flipX;
        }
    }

    private void SpotEnemy()
    {
        Vector2 spotDirection;

        if(EnemySpriteRenderer.flipX)
        {
            spotDirection = Vector2.left;
            shootPOS.localPosition = new Vector3(-DefaultShootPOS.x, DefaultShootPOS.y, DefaultShootPOS.z);
        }
        else
        {
            spotDirection = Vector2.right;
            shootPOS.localPosition = DefaultShootPOS;
        }

        // The ray looks only ahead, so a player behind the enemy is never spotted; the first
        // collider it hits on the Player layer becomes the target.
        RaycastHit2D hitBox = Physics2D.Raycast(shootPOS.position, spotDirection, SpottingRange, LayerMask.GetMask("Player"));
        Debug.DrawRay(shootPOS.position, spotDirection * SpottingRange, Color.blue);

        if(hitBox == true)
        {
            TargetLost = false;
            CurrCooldownTimer = 0f;
            Debug.DrawRay(transform.position, spotDirection * SpottingRange, Color.yellow);
            PlayerTarget = hitBox.transform;
            currEnemyState = EnemyState.Shoot;
            animator.SetFloat("EliteSpeedR", 0);
            animator.SetFloat("EliteSpeedL", 0);
        }
        else if(!hitBox)
        {
            // A miss outside Shoot changes nothing. In Shoot it only starts the countdown, and the
            // enemy keeps firing at its last target in the meantime.
            if(currEnemyState == EnemyState.Shoot)
            {
                TargetLost = true;
            }
        }
    }

    private void ResetState()
    {
        if(!TargetLost)
            return;

        // A new sighting clears the timer, so only CooldownTimer seconds of continuous absence
        // count.
        CurrCooldownTimer += Time.deltaTime;

        // The state falls back to DefaultEnemyState, which Start guarantees is not Shoot; isShoot
        // and CurrShootCooldown are left as they are.
        if(CurrCooldownTimer >= CooldownTimer)
        {
            CurrCooldownTimer = 0f;
            currEnemyState = DefaultEnemyState;
            PlayerTarget = null;
            TargetLost = false;
        }
    }

    private void Shoot(Transform target)
    {    
        if(target == null)
            return;

        CurrMoveSpeed = 0f;

        // Facing follows the target's side, so the muzzle turns even when the player moves behind;
        // an equal x counts as right.
        if(target.position.x < transform.position.x)
        {
            EnemySpriteRenderer.flipX = true;
            shootPOS.localPosition = new Vector3(-DefaultShootPOS.x, DefaultShootPOS.y, DefaultShootPOS.z);
            animator.SetFloat("EliteSpeedL", 0);
            animator.SetFloat("EliteSpeedR", 0);
            animator.SetBool("EliteRight", false);
            animator.SetBool("EliteLeft", true);
        }
        else
        {
            EnemySpriteRenderer.flipX = false;
            shootPOS.localPosition = DefaultShootPOS;
            animator.SetFloat("EliteSpeedL", 0);
            animator.SetFloat("EliteSpeedR", 0);
            animator.SetBool("EliteRight", true);
            animator.SetBool("EliteLeft", false);
        }
        // The first call fires at once, and later calls add frame time until ShootCooldown passes
        // and re-arm the shot. With 0.25 s at 60 fps, about 15 frames pass before the next bullet.
        if(!isShoot)
        {
            isShoot = true;
            ShootingBullet();
            animator.SetFloat("EliteSpeedL", 0);
            animator.SetFloat("EliteSpeedR", 0);
        }
        else
        {
            CurrShootCooldown += Time.deltaTime;
            if(CurrShootCooldown >= ShootCooldown)
            {
                isShoot = false;
                CurrShootCooldown = 0f;
            }
        }
    }

    private void ShootingBullet()
    {
        GameObject bullet = Instantiate(Enemy_BulletPrefab, shootPOS.position, Quaternion.identity);
        bullet.transform.eulerAngles = shootPOS.eulerAngles;
        // The impulse is the muzzle's local offset times BulletSpeed: an offset of (0.5, 0.1) at
        // speed 20 gives (10, 2), and a mirrored x sends it left. The z part is dropped when the
        // Vector3 becomes a Vector2.
        bullet.GetComponent<Rigidbody2D>().AddForce(shootPOS.localPosition * BulletSpeed, ForceMode2D.Impulse);
        Destroy(bullet, 3f);
        AudioManager.mAudioManager_Instance.PlaySFX(6);
    }

    private void Start()
    {
        // Authored offsets are taken as right-facing; every mirror negates their x.
        DefaultRaycastPOS = raycastPOS.localPosition;
        DefaultRaycastPOS2 = raycastPOS2.localPosition;
        DefaultShootPOS = shootPOS.localPosition;

        EnemySpriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();

        // A Shoot default is replaced with Idle, because ResetState falls back to this state and
        // Shoot needs a spotted target.
        if(DefaultEnemyState == EnemyState.Shoot)
            DefaultEnemyState = EnemyState.Idle;
        
        currEnemyState = DefaultEnemyState;

    }

    private void Update()
    {
        SpotEnemy();
        ResetState();

        if(currEnemyState == EnemyState.Patrol)
            Patrolling();
        if(currEnemyState == EnemyState.Shoot)
            Shoot(PlayerTarget);

        // Only the x speed is written, so the body's vertical velocity is kept and falling still
        // works.
        rb.velocity = new Vector2(CurrMoveSpeed, rb.velocity.y);
    }
}
