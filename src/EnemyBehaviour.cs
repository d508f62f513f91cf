/*
 * Runs a basic enemy that patrols between walls and halts to shoot a player in front of it. Update
 * calls SpotEnemy, then ResetState, then Patrolling or Shoot for the current state, and finally
 * copies CurrMoveSpeed into the body's x velocity. The sprite's flipX is the single record of
 * facing, and the wall probes and muzzle are mirrored from the offsets saved in Start to match it.
 * Idle and Chase have no branch, so they keep whatever speed was last set.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour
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
    /// <summary>
    /// Starts at zero; only Patrolling and Shoot change it, and Update applies it every frame.
    /// </summary>
    private float CurrMoveSpeed;
    public EnemyState DefaultEnemyState;
    [SerializeField]private EnemyState currEnemyState;

    [Header("- Raycast Setting -")]
    public Transform raycastPOS;
    public Transform raycastPOS2;
    public Transform shootPOS;
    /// <summary>
    /// Start overwrites these three from the transforms, so values typed into the inspector are
    /// replaced.
    /// </summary>
    public Vector3 DefaultRaycastPOS;
    public Vector3 DefaultRaycastPOS2;
    public Vector3 DefaultShootPOS;
    public float H_RayRange = 0.5f;

    [Header("- Movement Setting -")]
    public float MaxMoveSpeed = 5f;


    [Header("- Attack Setting -")]
    public GameObject Enemy_BulletPrefab;
    public float BulletSpeed = 30f;
    public float ShootCooldown = 2f;
    /// <summary>
    /// This wait is not cleared when the enemy stops shooting, so the next engagement resumes a
    /// partly elapsed cooldown.
    /// </summary>
    private float CurrShootCooldown;
    private bool isShoot;
    [SerializeField]private Transform PlayerTarget;
    public float SpottingRange = 5f;
    [SerializeField]private float CurrCooldownTimer;
    public float CooldownTimer = 3f;
    /// <summary>
    /// Raised when the spotting ray misses during Shoot; lowered by a fresh sighting or when
    /// ResetState finishes.
    /// </summary>
    [SerializeField]private bool TargetLost;

    private void Patrolling()
    {
        Vector2 initialDirection;
        if(EnemySpriteRenderer.flipX)
        {
            initialDirection = Vector2.left;
            // Negating the x of the right-facing offsets keeps both wall probes ahead of the enemy.
            raycastPOS.localPosition = new Vector3(-DefaultRaycastPOS.x, DefaultRaycastPOS.y, DefaultRaycastPOS.z);
            raycastPOS2.localPosition = new Vector3(-DefaultRaycastPOS2.x, DefaultRaycastPOS2.y, DefaultRaycastPOS2.z);
            // This speed takes effect this frame even if a probe below reverses the sprite; the
            // turn shows on the next call.
            CurrMoveSpeed = -MaxMoveSpeed;
            animator.SetFloat("EnemySpeedL", MaxMoveSpeed);
            animator.SetFloat("EnemySpeedR", 0);
            animator.SetBool("EnemyRight", false);
            animator.SetBool("EnemyLeft", true);
        }
        else
        {
            initialDirection = Vector2.right;
            raycastPOS.localPosition = DefaultRaycastPOS;
            raycastPOS2.localPosition = DefaultRaycastPOS2;
            CurrMoveSpeed = MaxMoveSpeed;
            animator.SetFloat("EnemySpeedR", MaxMoveSpeed);
            animator.SetFloat("EnemySpeedL", 0);
            animator.SetBool("EnemyRight", true);
            animator.SetBool("EnemyLeft", false);
        }
        RaycastHit2D hitBox = Physics2D.Raycast(raycastPOS.position, initialDirection, H_RayRange, LayerMask.GetMask("Wall"));
        Debug.DrawRay(raycastPOS.position, initialDirection * H_RayRange, Color.green); 

        // A hit on either probe toggles flipX, so two hits in one frame undo each other and the
        // enemy walks on into the wall.
        if(hitBox == true)
        {
            Debug.DrawRay(transform.position, initialDirection * H_RayRange, Color.red);
            EnemySpriteRenderer.flipX = !EnemySpriteRenderer.flipX;
        }

        // Still uses the direction picked above, not the one the first probe may have just flipped
        // to.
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

        // Casts only in the facing direction for the 5-unit default range, so the player is found
        // only in front; the nearest Player-layer collider is taken.
        RaycastHit2D hitBox = Physics2D.Raycast(shootPOS.position, spotDirection, SpottingRange, LayerMask.GetMask("Player"));
        Debug.DrawRay(shootPOS.position, spotDirection * SpottingRange, Color.blue);

        if(hitBox == true)
        {
            TargetLost = false;
            CurrCooldownTimer = 0f;
            Debug.DrawRay(transform.position, spotDirection * SpottingRange, Color.yellow);
            PlayerTarget = hitBox.transform;
            currEnemyState = EnemyState.Shoot;
            animator.SetFloat("EnemySpeedR", 0);
            animator.SetFloat("EnemySpeedL", 0);
        }
        else if(!hitBox)
        {
            // While in Shoot the lost flag only starts the timer; the old target is still fired on
            // until ResetState ends it.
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

        // Zeroed when the player is seen again, so only a continuous 3 s lapse (the default)
        // counts.
        CurrCooldownTimer += Time.deltaTime;

        if(CurrCooldownTimer >= CooldownTimer)
        {
            // Falls back to DefaultEnemyState and forgets the target, but the shot flag and shot
            // timer carry on unchanged.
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

        // Holding speed at zero keeps the enemy still while firing, and it stays still if the
        // default state is Idle.
        CurrMoveSpeed = 0f;

        // Turns toward the target from the x positions alone; an equal x turns right.
        if(target.position.x < transform.position.x)
        {
            EnemySpriteRenderer.flipX = true;
            shootPOS.localPosition = new Vector3(-DefaultShootPOS.x, DefaultShootPOS.y, DefaultShootPOS.z);
            animator.SetFloat("EnemySpeedL", 0);
            animator.SetFloat("EnemySpeedR", 0);
            animator.SetBool("EnemyRight", false);
            animator.SetBool("EnemyLeft", true);
        }
        else
        {
            EnemySpriteRenderer.flipX = false;
            shootPOS.localPosition = DefaultShootPOS;
            animator.SetFloat("EnemySpeedL", 0);
            animator.SetFloat("EnemySpeedR", 0);
            animator.SetBool("EnemyRight", true);
            animator.SetBool("EnemyLeft", false);
        }

        // Fires on the first call, then counts frame time. With the default 2 s at 60 fps, about
        // 120 frames pass before the flag clears, and the next bullet leaves on the call after
        // that.
        if(!isShoot)
        {
            isShoot = true;
            ShootingBullet();
            animator.SetFloat("EnemySpeedL", 0);
            animator.SetFloat("EnemySpeedR", 0);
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
        // The impulse equals the muzzle's local offset times BulletSpeed: an offset of (0.4, 0)
        // with the default 30 gives (12, 0), or (-12, 0) once it is mirrored; any y in the offset
        // also pushes the bullet vertically.
        bullet.GetComponent<Rigidbody2D>().AddForce(shootPOS.localPosition * BulletSpeed, ForceMode2D.Impulse);
        Destroy(bullet, 3f);
        AudioManager.mAudioManager_Instance.PlaySFX(1);
    }

    private void Start()
    {
        // These authored offsets count as right-facing; mirroring negates their x.
        DefaultRaycastPOS = raycastPOS.localPosition;
        DefaultRaycastPOS2 = raycastPOS2.localPosition;
        DefaultShootPOS = shootPOS.localPosition;

        EnemySpriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();

        // Shoot can't be the fallback state, because ResetState returns here after a target is
        // dropped, and Shoot needs a target.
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

        // Keeps the current vertical velocity and replaces only the horizontal part.
        rb.velocity = new Vector2(CurrMoveSpeed, rb.velocity.y);
    }
}
