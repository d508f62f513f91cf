/*
 * Applies contact damage for a projectile or blade. On each collision, the first branch that
 * matches the other object's tag and the PlayerBullet and Sword flags spawns an effect, lowers
 * that object's health component, plays a clip and usually removes this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet : MonoBehaviour
{
    public GameObject DmgFX;
    public GameObject CactiFX;
    public bool PlayerBullet;
    public bool Sword;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Branches are tried in order, so an object with both flags set takes this 20-point bullet
        // branch against enemies, not the 30-point Sword one.
        if(collision.gameObject.tag == "Enemy" && PlayerBullet)
        {
            Instantiate(DmgFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<EnemyHealth>().Health -= 20;
            Destroy(gameObject);
            AudioManager.mAudioManager_Instance.PlaySFX(7);
        }
        else if(collision.gameObject.tag == "Player" && !PlayerBullet)
        {
            Instantiate(DmgFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<HealthManager>().Health -= 20;
            Destroy(gameObject);
            AudioManager.mAudioManager_Instance.PlaySFX(7);
        }
        else if(collision.gameObject.tag == "Enemy" && Sword)
        {
            Instantiate(DmgFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<EnemyHealth>().Health -= 30;
            AudioManager.mAudioManager_Instance.PlaySFX(12);
        }
        else if(collision.gameObject.tag == "Cacti" && Sword)
        {
            Instantiate(CactiFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<EnemyHealth>().Health -= 50;
            AudioManager.mAudioManager_Instance.PlaySFX(12);
        }
        else if(collision.gameObject.tag == "Cacti")
        {
            Instantiate(CactiFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<EnemyHealth>().Health -= 20;
            Destroy(gameObject);
            AudioManager.mAudioManager_Instance.PlaySFX(7);
        }
        else if(collision.gameObject.tag == "Dispenser" && PlayerBullet)
        {
            Instantiate(DmgFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<DispenserHealth>().Health -= 10;
            Destroy(gameObject);
        }
        else if(collision.gameObject.tag == "Dispenser" && Sword)
        {
            Instantiate(DmgFX, collision.transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<DispenserHealth>().Health -= 20;
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
