/*
 * A turret that, once the player has entered its detection circle, fires a left-moving arrow every
 * 1/shootRate seconds and plays a clip for each shot.
 */
using UnityEngine;

public class Dispenser : MonoBehaviour
{
    public GameObject GODispenser;
    public GameObject ArrowPrefab;
    public float detectRange = 40f;
    public float shootRate = 0.2f;
    public float ArrowSpeed = 20f;
    public LayerMask playerLayer;
    public Transform detectPoint;
    public float nextShootTime;
    /// <summary>
    /// Detect latches this on, and nothing in this class sets it back to false, so firing continues
    /// after the player leaves the circle.
    /// </summary>
    public bool startShooting;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Detect();

        if(startShooting && Time.time >= nextShootTime)
        {
            GameObject Arrow;
            Arrow = Instantiate(ArrowPrefab, GODispenser.transform.position, Quaternion.identity);
            Arrow.GetComponent<Rigidbody2D>().AddForce(Vector2.left * ArrowSpeed, ForceMode2D.Impulse);
            Destroy(Arrow, 1.4f);
            // shootRate is shots per second, so 0.2 gives one arrow every 5 s; with nextShootTime
            // at its default of 0, the first arrow leaves on the frame the player is detected.
            nextShootTime = Time.time + 1f/shootRate;
            AudioManager.mAudioManager_Instance.PlaySFX(17);
        }
    }

    void Detect()
    {
        Collider2D[] hit = Physics2D.OverlapCircleAll(detectPoint.position, detectRange, playerLayer);

        foreach(Collider2D player in hit)
        {
            startShooting = true;
        }
    }

    void OnDrawGizmosSelected()
    {
        if(detectPoint == null)
            return;

        Gizmos.DrawWireSphere(detectPoint.position, detectRange);
    }
}
