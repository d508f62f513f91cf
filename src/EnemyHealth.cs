/*
 * Holds hit points for enemies and, through isCacti, for cactus objects; contact with pits or
 * cacti lowers them, and Update removes the object with a clip once Health reaches zero.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int Health = 100;
    public GameObject CactiFX;
    public bool isPlayer;
    public bool isCacti;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "DeathPit")
        {
            // A pit doesn't destroy the object directly; the following Update sees the zeroed
            // Health and removes it.
            Health = 0;
        }
        if(collision.gameObject.tag == "Cacti")
        {
            Instantiate(CactiFX, collision.transform.position, Quaternion.identity);
            Health -= 10;
            AudioManager.mAudioManager_Instance.PlaySFX(4);
            AudioManager.mAudioManager_Instance.PlaySFX(7);
        }
    }


    void Update()
    {
        if(Health <= 0 && !isCacti)
        {

            AudioManager.mAudioManager_Instance.PlaySFX(0);
            Destroy(gameObject);
        }

        if(Health <= 0 && isCacti)
        {
            AudioManager.mAudioManager_Instance.PlaySFX(19);
            Destroy(gameObject);
        }
    }
}
