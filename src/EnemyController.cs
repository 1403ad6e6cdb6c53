/*
 * Turns the enemy toward its target and drives it forward, but only while the target's z position
 * lies strictly between startlimit and endlimit.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float rotationSpeed = 3f;
    public Transform target;
    public int startlimit;
    public int endlimit;

    private void Update()
    {
        bool isInsideRange = target != null && startlimit < target.position.z && target.position.z < endlimit;

        if (isInsideRange)
        {
            // Rotate towards the player
            Vector3 directionToTarget = target.position - transform.position;
            // Skips LookRotation when enemy and target share a position, since a zero direction
            // has no facing.
            if (directionToTarget != Vector3.zero)
            {
                Quaternion lookRotation = Quaternion.LookRotation(directionToTarget);
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
            }

            // Move towards the player
            transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
        }
    }
}
