/*
 * Spins the object 360 degrees per second around each axis.
 */
using UnityEngine;

public class CoinMovemnet : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(360 * Time.deltaTime, 360 * Time.deltaTime, 360 * Time.deltaTime);
    }
}
