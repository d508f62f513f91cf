/*
 * Opens two final blocks once no enemy has been inside the detection circle for about ten frames,
 * using noEnemy as a frame countdown.
 */
using UnityEngine;

public class DetectEnemy : MonoBehaviour
{
    public Transform detectPoint;
    public float detectRange = 100f;
    public LayerMask enemyLayer;
    public GameObject lastBlock1;
    public GameObject lastBlock2;
    /// <summary>
    /// Detect refills this to 10 whenever it finds an enemy, and Update then subtracts one per
    /// frame until it stops at -11.
    /// </summary>
    public int noEnemy = 10;

    // Start is called before the first frame update
    void Start()
    {
        noEnemy = 10;
    }

    // Update is called once per frame
    void Update()
    {
        Detect();

        if(noEnemy >= -10)
        {
            noEnemy--;
        }

        // The blocks are only switched on here, never off, so an enemy that appears later leaves
        // them active.
        if(noEnemy <= 0)
        {
            lastBlock1.SetActive(true);
            lastBlock2.SetActive(true);
        }
    }

    void Detect()
    {
        Collider2D[] hit = Physics2D.OverlapCircleAll(detectPoint.position, detectRange, enemyLayer);

        foreach(Collider2D enemy in hit)
        {
            noEnemy = 10;
        }
    }

    void OnDrawGizmosSelected()
    {
        if(detectPoint == null)
            return;

        Gizmos.DrawWireSphere(detectPoint.position, detectRange);
    }


}
