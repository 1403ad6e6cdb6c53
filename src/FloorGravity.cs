/*
 * Parents the player object, matched by exact name, to this platform while they touch, so it is
 * carried along by the platform's motion, and unparents it when contact ends.
 */
using UnityEngine;

public class FloorGravity : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name == "Copper (player)")
        {
            collision.gameObject.transform.SetParent(transform);
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.name == "Copper (player)")
        {
            collision.gameObject.transform.SetParent(null);
        }
    }

}
