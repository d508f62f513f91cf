/*
 * Stores a single public health value that starts at 100.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    public int Health = 100;
}
