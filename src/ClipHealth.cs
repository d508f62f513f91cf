/*
 * Removes its own object on contact with anything tagged DeathPit.
 */
using UnityEngine;

public class ClipHealth : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "DeathPit")
        {
            Destroy(gameObject);
        }
    }
}
