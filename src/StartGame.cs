/*
 * Loads the scene after the active one in build order, either when StartTheGame is called or when
 * this object collides with something tagged "level 1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    public void StartTheGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("level 1"))
        {
            Debug.Log("Collision with level object detected");
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            Debug.Log("Loading the next scene");
        }
    }
}
