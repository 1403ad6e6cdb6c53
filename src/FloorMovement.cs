/*
 * Moves the platform endlessly through its waypoints in array order at a fixed speed.
 */
using UnityEngine;

public class FloorMovement : MonoBehaviour
{
    [SerializeField]
    private float meanDistance = 3f ;
    [SerializeField]
    private float speed = 4f;
    [SerializeField]
    private GameObject[] wayPoint;
    [SerializeField]
    private int index;
    private void Update()
    {
        // Switches target once within meanDistance (default 3), so waypoints are approached but
        // not reached exactly; the array must be non-empty and index in range.
        if(Vector3.Distance(transform.position, wayPoint[index].transform.position)<meanDistance)
        {
            index++;
            if(index >=wayPoint.Length)
            {
                index = 0;
            }
        }
        transform.position = Vector3.MoveTowards(transform.position, wayPoint[index].transform.position, speed * Time.deltaTime);
        
    }
}
