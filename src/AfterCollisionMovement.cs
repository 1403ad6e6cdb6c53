/*
 * Moves the object through a looping chain of waypoints, starting only after the player object,
 * matched by exact name, collides with it; nothing here clears the flag afterwards.
 */
using UnityEngine;

public class AfterCollisionMovement : MonoBehaviour
{
    [SerializeField]
    private float meanDistance = 3f ;
    [SerializeField]
    private float speed = 4f;
    [SerializeField]
    private GameObject[] wayPoint;
    [SerializeField]
    private int index;
    public bool isRoatation = false;
    private void Update()
    {
        if(isRoatation)
        {
            if(Vector3.Distance(transform.position, wayPoint[index].transform.position)<meanDistance)
            {
                // Once within meanDistance of the current waypoint, targets the next one, wrapping
                // from the last back to index 0.
                index++;
                if(index >=wayPoint.Length)
                {
                    index = 0;
                }
            }
            transform.position = Vector3.MoveTowards(transform.position, wayPoint[index].transform.position, speed * Time.deltaTime);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name == "Copper (player)")
        {
            isRoatation = true;
        }
    }
}
