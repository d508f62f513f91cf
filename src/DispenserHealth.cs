/*
 * Each frame, once Health reaches zero or below, plays a clip and removes the dispenser.
 */
using UnityEngine;

public class DispenserHealth : MonoBehaviour
{
    public int Health = 100;

    void Update()
    {
        if(Health <= 0)
        {
            AudioManager.mAudioManager_Instance.PlaySFX(19);
            Destroy(gameObject);
        }
    }
}
